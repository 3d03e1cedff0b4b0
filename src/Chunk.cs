/*
 * Builds a square grid of Tile objects anchored at the chunk's world position. For each tile it
 * spawns one rotated GameObject with a collider, parents it to the chunk and records it in a
 * tile-to-object map.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chunk : MonoBehaviour
{
    public Tile[,] tiles;
    Dictionary<Tile, GameObject> tileGOMap;
    /// <summary>
    /// Shared by every chunk; with 4, each chunk holds 16 tiles at offsets 0 to 3 from its
    /// position.
    /// </summary>
    public static int size = 4;
    void Awake()
    {
        tileGOMap = new Dictionary<Tile, GameObject>();
        tiles = new Tile[size, size];
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                // Position is truncated to int, so a chunk at x=10.7 gets tiles at x=10 to 13.
                tiles[i, j] = new Tile(i + (int)transform.position.x, 0, j + (int)transform.position.z, 0);
                // Tile_Manager.instance must already be set when this Awake runs.
                GameObject tilego = Instantiate(Tile_Manager.instance.GetSprite(tiles[i, j]));
                tilego.name = "Tile" + tiles[i, j].x + "_" + tiles[i, j].z;
                int Rot = Tile_Manager.instance.GetRot(tiles[i, j]);
                tilego.transform.position = new Vector3(tiles[i, j].x, tiles[i, j].y, tiles[i, j].z);
                tilego.transform.Rotate(0, Rot, 0);
                // Passing true keeps the world position and rotation just set rather than treating
                // them as local values.
                tilego.transform.SetParent(transform, true);
                
                tileGOMap.Add(tiles[i, j], tilego);
                
                tilego.AddComponent<MeshCollider>();
            }
            
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    private void TimedUpdate()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}
