/*
 * Once at start, samples Perlin noise from this tile's x and z. When the value is below 0.4, it
 * spawns one prefab chosen by noise band, rotated, offset and scaled by the same value and
 * parented to the tile. Two of the bands also switch the tile's material to M2.
 */
using UnityEngine;
 
public class TYPE_flat : MonoBehaviour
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
            // Example: noise 0.25 gives 250 degrees and a distance of 50, so the offset -50 + 50
            // places the prefab at the tile's own x and z, at scale 2.5.
            float angle = noise * 1000f;
            float distance = noise * 200f;

            Quaternion rot = Quaternion.Euler(0, angle, 0);
            GameObject newGameObject = Instantiate(game, new Vector3(gameObject.transform.position.x - 50 + distance, gameObject.transform.position.y,gameObject.transform.position.z - 50 + distance), rot);
            newGameObject.GetComponent<Transform>().SetParent(gameObject.transform, true);

            newGameObject.transform.localScale = new Vector3(noise * 10f, noise * 10f, noise * 10f);
        }

        


    }

}
