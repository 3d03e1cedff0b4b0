/*
 * Once at start, samples Perlin noise at this road tile's x and z. Below 0.4 it spawns one prefab
 * picked by noise band, rotated, offset diagonally and scaled by that value, then parented to the
 * tile. Noise above 0.35 or at most 0.2 also switches the tile's material to M2.
 */
using UnityEngine;
 
public class TYPE_road : MonoBehaviour
    {

    public GameObject slot1;
    public GameObject slot2;
    public GameObject slot3;
    public GameObject slot4;
    public GameObject tree1;
    public GameObject tree2;

    public Material M1;
    public Material M2;

    void Start()
    {
        float seed = 12f;
        float noise = Mathf.PerlinNoise((gameObject.transform.position.x + 0.1f) * seed, (gameObject.transform.position.z + 0.1f) * seed);

        if (noise < 0.4f)
        {
            GameObject game;
            if (noise > 0.35f)
            {
                GetComponent<MeshRenderer>().material = M2;
                game = tree2;
            }
            else if (noise > 0.30f)
            {
                game = slot1;
            }
            else if (noise > 0.20f)
            {
                game = tree2;
            }
            else
            {
                GetComponent<MeshRenderer>().material = M2;
                game = slot1;
            }
            // Example: noise 0.1 gives 100 degrees and a distance of 20, so the prefab lands at x
            // - 30, z - 30 at scale 1.
            float angle = noise * 1000f;
            float distance = noise * 200f;

            Quaternion rot = Quaternion.Euler(0, angle, 0);
            GameObject newGameObject = Instantiate(game, new Vector3(gameObject.transform.position.x - 50 + distance, gameObject.transform.position.y,gameObject.transform.position.z - 50 + distance), rot);
            newGameObject.GetComponent<Transform>().SetParent(gameObject.transform, true);

            newGameObject.transform.localScale = new Vector3(noise * 10f, noise * 10f, noise * 10f);
        }

        


    }

}
