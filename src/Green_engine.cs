/*
 * Grows a set of green grid cells outward from the origin. Every ten seconds each existing cell
 * picks one random neighbour 100 units away and adds it if it is new. Other code queries the set
 * through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Green_engine : MonoBehaviour
{
    public static Green_engine instance;
    public Vector2 GreenTile;
    public GameObject Green;
    public Material greenM1;
    Dictionary<Vector2, int> greenMap;
   
    // Start is called before the first frame update
    void Start()
    {
        greenMap = new Dictionary<Vector2, int>();
        instance = this;

        greenMap.Add(new Vector2(0, 0), 1);

        // The first call runs immediately, then every 10 seconds; the method is looked up by its
        // name string.
        InvokeRepeating("TimedUpdate", 0.0f, 10f);
    }
    private void TimedUpdate()
    {
        GROW();
    }
    public bool CheckGreen(Vector2 vect2)
    {
        if (greenMap.ContainsKey(vect2))
        {
            return true;
        }
        return false;
    }
    public GameObject GetGreen(Vector2 vect)
    {
        greenMap.ContainsKey(vect);
        return Green;
    }

    private void GROW()
    {
        // Iterating over a copy of the keys lets AddGrow insert into greenMap mid-loop. Cells
        // added during this pass only start growing on the next tick.
        foreach(Vector2 vect in new List<Vector2>(greenMap.Keys))
        {
            if(greenMap.ContainsKey(vect))
            AddGrow(vect);
        } 

    }
    private void AddGrow(Vector2 fromkey)
    {
        int x = (int)fromkey.x;
        int y = (int)fromkey.y;
        Vector2 suround;
        // The integer overload excludes the upper bound, giving 1 to 4, one value per direction.
        int i =Random.Range(1,5);

        if (i== 1)
        {
            suround = new Vector2(x, y +100);
        }
        else if(i==2)
        {
            suround = new Vector2(x, y - 100);
        }
        else if (i==3)
        {
            suround = new Vector2(x+100, y);
        }
        else if(i ==4)
        {
            suround = new Vector2(x-100, y);
        }
        else
        {
            suround = new Vector2(x, y - 100);
        }

        // A neighbour that is already green is left alone, so a tick can add fewer cells than
        // exist.
        if (!greenMap.ContainsKey(suround))
        {
            greenMap.Add(suround,1);
        }
    }
}
