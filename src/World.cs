/*
 * Streams chunk objects in and out around this object's position. Start fills the surrounding area
 * and removes distant chunks, then a timer repeats that pass whenever the object drifts more than
 * 200 units from where the last pass ran. Chunks live in a dictionary keyed by their snapped
 * origin, and GetChunkAt and both GetTileAt overloads use it to turn world coordinates into a
 * chunk and a tile inside it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 618

public class World : MonoBehaviour
{
    public static World instance;

    public float renderDist;
    public GameObject chunkGO;

    public int size = 1;
    int distance = 200;

    private float playerheldX;
    private float playerheldZ;

    /// <summary>
    /// Keys are chunk origins snapped down to a multiple of Chunk.size, so each chunk has exactly
    /// one entry.
    /// </summary>
    Dictionary<Vector2, Chunk> chunkMap;

    void Awake()
    {
        chunkMap = new Dictionary<Vector2, Chunk>();
        // Set in Awake so other scripts can reach the map from their own Start.
        instance = this;
    }

    void Start()
    {
        playerheldX = transform.position.x;
        playerheldZ = transform.position.z;

        FindChunksToLoad();
        DeleteChunks();

        // Calls TimedUpdate by name at once and then every 4 seconds.
        InvokeRepeating("TimedUpdate", 0, 4);
    }


    void TimedUpdate()
    {
        // NeedsChange resets the held position, so the checks after it compare against the new
        // spot and fire at most once per tick.
        if (transform.position.x > playerheldX + distance)
        {
            NeedsChange();
        }
        if (transform.position.x < playerheldX - distance)
        {
            NeedsChange();
        }
        if (transform.position.z > playerheldZ + distance)
        {
            NeedsChange();
        }
        if (transform.position.z < playerheldZ - distance)
        {
            NeedsChange();
        }
    }

    void NeedsChange()
    {
        Debug.Log("load");
        FindChunksToLoad();
        DeleteChunks();
        playerheldX = transform.position.x;
        playerheldZ = transform.position.z;
    }


    void FindChunksToLoad()
    {
        int playerX = (int)transform.position.x;
        int playerZ = (int)transform.position.z;

        int range = 3;

        for (int x = playerX - (range * Chunk.size * 100); x < playerX + (range * Chunk.size * 100); x += Chunk.size)
        {
            for (int z = playerZ - (range * Chunk.size * 100); z < playerZ + (range * Chunk.size * 100); z += Chunk.size)
            {
                // Positions are divided by 100 with integer truncation, so many iterations hit the
                // same chunk; MakeChunkAt skips ones already present.
                MakeChunkAt(x/100, z/100);
            }
        }
    }

    void MakeChunkAt(int x, int z)
    {
        // With a chunk size of 16, x = -5 gives FloorToInt(-0.3125) = -1, so the origin is -16,
        // not 0.
        x = Mathf.FloorToInt((float)x / Chunk.size) * Chunk.size;
        z = Mathf.FloorToInt((float)z / Chunk.size) * Chunk.size;

        Vector2 chunkVector = new Vector2(x, z);

        if (!chunkMap.ContainsKey(chunkVector))
        {
            GameObject chunk = Instantiate(chunkGO, new Vector3(x, 0, z), Quaternion.identity);
            Chunk chunkComp = chunk.GetComponent<Chunk>();
            chunkMap.Add(chunkVector, chunkComp);
        }
    }

    void DeleteChunks()
    {
        // The values are copied because removing dictionary entries while enumerating it throws.
        var chunks = new List<Chunk>(chunkMap.Values);
        var deleteChunks = new Queue<Chunk>();

        for (int i = 0; i < chunks.Count; i++)
        {
            float dist = Vector3.Distance(transform.position / 100, chunks[i].transform.position);
            if ((dist > renderDist * Chunk.size))
                deleteChunks.Enqueue(chunks[i]);
        }

        while (deleteChunks.Count > 0)
        {
            Chunk chunkToDelete = deleteChunks.Dequeue();

            int x = Mathf.FloorToInt(chunkToDelete.transform.position.x / size) * size;
            int z = Mathf.FloorToInt(chunkToDelete.transform.position.z / size) * size;
            chunkMap.Remove(new Vector2(x, z));

            Destroy(chunkToDelete.gameObject);
        }

    }

    public Chunk GetChunkAt(int x, int z)
    {
        x = Mathf.FloorToInt((float)x / Chunk.size) * Chunk.size;
        z = Mathf.FloorToInt((float)z / Chunk.size) * Chunk.size;

        Vector2 chunkVector = new Vector2(x, z);

        if (chunkMap.ContainsKey(chunkVector))
        {
            return chunkMap[chunkVector];
        }

        return null;
    }


    public Tile GetTileAt(int x, int z)
    {
        Chunk chunk = GetChunkAt(x, z);

        if (chunk != null)
        {
            // The chunk origin is snapped down, so subtracting it gives an index from 0 to
            // Chunk.size - 1.
            return chunk.tiles[x - (int)chunk.transform.position.x, z - (int)chunk.transform.position.z];
        }

        return null;
    }

    public Tile GetTileAt(float x, float z)
    {

        // Flooring maps -0.5 to -1, where a cast would give 0 and pick the wrong tile.
        int ix = Mathf.FloorToInt(x);
        int iz = Mathf.FloorToInt(z);

        Chunk chunk = GetChunkAt(ix, iz);

        if (chunk != null)
        {
            return chunk.tiles[ix - (int)chunk.transform.position.x, iz - (int)chunk.transform.position.z];
        }

        return null;
    }
}
