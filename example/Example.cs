// Does the Unity engine's part on the stand-in in stubs/: builds the scene with blank placeholder
// prefabs, loads it, and runs the game loop along the player's path.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Example
{
    static readonly string[] flatKinds = { "flat", "flat_green", "flat_low", "flat_high", "forest", "forest_green" };
    static readonly string[] roadKinds = { "road", "road_green", "road1", "road2", "road3" };

    /// <summary>
    /// Usage: X Z [X Z ...], the player's path in world units. The player starts at the first
    /// point, then moves to each next one and the loop runs 10 s of game time there.
    /// </summary>
    public static int Main(string[] args)
    {
        float[] path = new float[args.Length];
        bool numbers = true;
        for (int i = 0; i < args.Length; i++)
        {
            numbers &= float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out path[i]);
        }
        if (!numbers || path.Length == 0 || path.Length % 2 != 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- X Z [X Z ...]  (the player's path in world units)");
            return 1;
        }

        GameObject player = LoadScene(path[0], path[1]);
        Report(player);
        for (int i = 2; i < path.Length; i += 2)
        {
            player.transform.position = new Vector3(path[i], 0, path[i + 1]);
            Host.Run(10);
            Report(player);
        }
        return 0;
    }

    static void Report(GameObject player)
    {
        Vector3 at = player.transform.position;
        Tile tile = World.instance.GetTileAt(at.x / 100, at.z / 100);
        Console.WriteLine("player at (" + at.x + ", " + at.z + "): " + Host.Count<Chunk>() + " chunks loaded, tile " + tile.type + " rot " + tile.rot);
    }

    /// <summary>
    /// Builds the scene and loads it, the player at (x, 0, z) in world units, and gives the player.
    /// </summary>
    public static GameObject LoadScene(float x, float z)
    {
        GameObject chunk = new GameObject("Chunk");
        chunk.AddComponent<Chunk>();

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(x, 0, z);
        World world = player.AddComponent<World>();
        world.renderDist = 3;
        world.chunkGO = chunk;

        GameObject manager = new GameObject("Tile_Manager");
        Fill(manager.AddComponent<Tile_Manager>(), TilePrefab);

        GameObject green = new GameObject("Green_engine");
        Fill(green.AddComponent<Green_engine>(), Blank);

        // World's Start builds tiles, and the Tile constructor reads Tile_Manager.instance and
        // Green_engine.instance, so both load first.
        Host.Load(manager, green, player);
        return player;
    }

    /// <summary>
    /// Sets each prefab field of the script to a prefab named after the field, and each material
    /// field to a blank material.
    /// </summary>
    static void Fill(MonoBehaviour script, Func<string, GameObject> prefab)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, prefab(field.Name));
            }
            else if (field.FieldType == typeof(Material))
            {
                field.SetValue(script, new Material { name = field.Name });
            }
        }
    }

    static GameObject Blank(string name)
    {
        return new GameObject(name);
    }

    static GameObject TilePrefab(string kind)
    {
        GameObject tile = Blank(kind);
        Mesh square = new Mesh { name = kind };
        square.vertices = new[] { new Vector3(-50, 0, -50), new Vector3(50, 0, -50), new Vector3(-50, 0, 50), new Vector3(50, 0, 50) };
        tile.AddComponent<MeshFilter>().sharedMesh = square;
        tile.AddComponent<MeshRenderer>();
        tile.AddComponent<Noise_TILE>();
        if (Array.IndexOf(flatKinds, kind) >= 0)
        {
            Fill(tile.AddComponent<TYPE_flat>(), Blank);
        }
        else if (Array.IndexOf(roadKinds, kind) >= 0)
        {
            Fill(tile.AddComponent<TYPE_road>(), Blank);
        }
        else if (kind.StartsWith("city"))
        {
            Fill(tile.AddComponent<TYPE_city1>(), Blank);
        }
        return tile;
    }
}
