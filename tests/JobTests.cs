/*
 * Each test loads the example scene with Example.LoadScene, which replaces the Host scene and its
 * invokes, may advance game time with Host.Run, then reads state through World.instance,
 * Tile_Manager.instance and Green_engine.instance. Expected values are recomputed with
 * Mathf.PerlinNoise at the same scales and thresholds the scripts are held to, so a formula
 * changed there needs the same change here. Tiles carry world coordinates, 100 per map unit, while
 * World's lookups take map units, hence the divisions by 100. Host.time is not reset between
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's loop and the scripts' singletons are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job, on the scene that the example builds and the stand-in's loop.
/// </summary>
public class JobTests
{
    [Fact]
    public void WorldLoadsChunksAroundThePlayerAndReloadsAfterAMove()
    {
        // The player starts at map (0, 0); world x 2500 is map x 25, more than six chunks away, so
        // new chunks must load and the old ones must leave.
        GameObject player = Example.LoadScene(0, 0);
        AssertLoadedAround(0, 0);
        Chunk start = World.instance.GetChunkAt(0, 0);

        player.transform.position = new Vector3(2500, 0, 0);
        // Four seconds is 32 frames of 0.125 s, and everything printed in them must be exactly one
        // load message.
        Assert.Equal("load", Logged(4).Trim());
        AssertLoadedAround(25, 0);
        Assert.Null(World.instance.GetChunkAt(0, 0));
        // Unloading must end the chunk's game object in the scene, not only drop it from the
        // lookup.
        Assert.False(Host.Live(start.gameObject));
        // Each tile prefab that Example builds carries Noise_TILE, so this ratio checks that each
        // loaded chunk holds its 16 tiles and no tile of an unloaded chunk stays in the scene.
        Assert.Equal(16 * Host.Count<Chunk>(), Host.Count<Noise_TILE>());
    }

    [Fact]
    public void LookupFloorsNegativePositionsAndGivesNullOutsideLoadedChunks()
    {
        Example.LoadScene(0, 0);
        World world = World.instance;
        // Map position -0.5 must floor to -1, not truncate to 0, giving the tile at world (-100,
        // -100).
        Tile tile = world.GetTileAt(-0.5f, -0.5f);
        Assert.Equal(-100, tile.x);
        Assert.Equal(-100, tile.z);
        Assert.Same(tile, world.GetTileAt(-1, -1));
        // Chunks start at multiples of 4, so -1 falls in the chunk with origin -4, at index -1 -
        // (-4) = 3 on each axis.
        Assert.Same(world.GetChunkAt(-4, -4), world.GetChunkAt(-1, -1));
        Assert.Same(tile, world.GetChunkAt(-4, -4).tiles[3, 3]);
        // Map (100, 100) is 25 chunks out, far beyond renderDist, so lookups give null there, for
        // a fractional position too.
        Assert.Null(world.GetChunkAt(100, 100));
        Assert.Null(world.GetTileAt(100, 100));
        Assert.Null(world.GetTileAt(100.5f, 100.5f));
    }

    [Fact]
    public void ChunkBuildsItsTilesFromTheManagersPrefabs()
    {
        Example.LoadScene(0, 0);
        Chunk chunk = World.instance.GetChunkAt(4, -8);
        Assert.Equal(16, chunk.transform.children.Count);
        for (int i = 0; i < Chunk.size; i++)
        {
            for (int j = 0; j < Chunk.size; j++)
            {
                // tiles[i, j] must sit at map (4 + i, -8 + j), e.g. tiles[1, 2] at world (500,
                // -600).
                Tile tile = chunk.tiles[i, j];
                Assert.Equal((4 + i) * 100, tile.x);
                Assert.Equal((-8 + j) * 100, tile.z);
                GameObject tileObject = TileObject(tile);
                Assert.Same(chunk.transform, tileObject.transform.parent);
                // The expected position includes tile.y, so the object stands at the tile's
                // terrain height.
                Assert.Equal(new Vector3(tile.x, tile.y, tile.z), tileObject.transform.position);
                AssertTurned(tile.rot, tileObject.transform);
                // TilePrefab names each mesh after its kind, so the mesh name shows which prefab
                // the tile object was copied from.
                Assert.Equal(Tile_Manager.instance.GetSprite(tile).name, tileObject.GetComponent<MeshFilter>().sharedMesh.name);
                Assert.NotNull(tileObject.GetComponent<MeshCollider>());
            }
        }
    }

    [Fact]
    public void TerrainIsClassedFromTheNeighboursHeights()
    {
        Example.LoadScene(0, 0);
        int flats = 0, corners = 0, city2s = 0;
        for (int x = -99; x < -60; x++)
        {
            for (int z = 41; z < 80; z++)
            {
                if (x % 20 == 0 || z % 20 == 0)
                {
                    continue;
                }
                // A Tile built directly must class itself from the heights around (x, z); y is h *
                // 250 - 1000, so h 0.5 gives -875.
                Tile tile = new Tile(x, 0, z, 0);
                float h = Height(x, z);
                float city = Mathf.PerlinNoise(x * 0.2f + Tile.perlinseed, z * 0.2f + Tile.perlinseed);
                Assert.Equal(h * 250f - 1000, tile.y);
                bool up = h <= Height(x, z + 1), right = h <= Height(x + 1, z), down = h <= Height(x, z - 1), left = h <= Height(x - 1, z);
                // Flat means none of the eight neighbours is lower; then h 0.4 with city noise
                // 0.65 must give city2, and h 0.75 gives flat_high whatever the city noise.
                if (up && right && down && left && h <= Height(x + 1, z + 1) && h <= Height(x + 1, z - 1) && h <= Height(x - 1, z - 1) && h <= Height(x - 1, z + 1))
                {
                    flats++;
                    string expected = h > 0.7f ? "flat_high" : h < 0.3f ? "flat_low" : city > 0.8f ? "city4" : city > 0.7 ? "city3"
                        : city > 0.6f ? "city2" : city > 0.5f ? "city1" : city < 0.2f ? "forest" : "flat";
                    Assert.Equal(expected, tile.type.ToString());
                    Assert.Equal(0, tile.rot);
                }
                else
                {
                    // Up and right not lower but left and down lower must be the corner turned 90
                    // degrees.
                    if (up && right && !left && !down)
                    {
                        corners++;
                        Assert.Equal(90, tile.rot);
                    }
                    // Off flat ground, city noise above 0.6 and up to 0.8 is city 2, green or not.
                    if (city > 0.6f && city <= 0.8f && tile.type.ToString().StartsWith("city"))
                    {
                        city2s++;
                        Assert.Equal(Tile.Type.city2, tile.type);
                        // Marking the cell in Green_engine's map must make a new Tile at the same
                        // spot the green variant.
                        MakeGreen(x, z);
                        Assert.Equal(Tile.Type.city2_green, new Tile(x, 0, z, 0).type);
                    }
                }
            }
        }
        // Each branch must be hit at least once in this window, so the test can't pass without
        // checking anything.
        Assert.True(flats > 0 && corners > 0 && city2s > 0);
    }

    [Fact]
    public void SetTileTypeChangesTheTypeAndCallsEachRegisteredCallback()
    {
        Example.LoadScene(0, 0);
        // No callback is registered yet, so this change only sets the type.
        Tile tile = new Tile(5, 0, 5, 0);
        tile.SetTileType(Tile.Type.shore);
        Assert.Equal(Tile.Type.shore, tile.type);

        List<Tile> seen = new List<Tile>();
        tile.RegisterOnTileTypeChange(changed => seen.Add(changed));
        // This callback must see tower already, so the type is set before callbacks run; seen
        // holds the tile once because the earlier change had no callbacks.
        tile.RegisterOnTileTypeChange(changed => Assert.Equal(Tile.Type.tower, changed.type));
        tile.SetTileType(Tile.Type.tower);
        Assert.Same(tile, Assert.Single(seen));
    }

    [Fact]
    public void ManagerGivesEachKindItsOwnPrefab()
    {
        Example.LoadScene(0, 0);
        Tile tile = new Tile(5, 0, 5, 0);
        // Example's Fill gives Tile_Manager a prefab named after each GameObject field, so each
        // enum name must match a field whose prefab GetSprite returns.
        foreach (Tile.Type type in Enum.GetValues(typeof(Tile.Type)))
        {
            tile.SetTileType(type);
            Assert.Equal(type.ToString(), Tile_Manager.instance.GetSprite(tile).name);
        }
        // TurnedTile gives a non-zero rot, so a default 0 can't pass this check.
        Tile turned = TurnedTile();
        Assert.Equal(turned.rot, Tile_Manager.instance.GetRot(turned));
    }

    [Fact]
    public void GreenSpreadsFromTheOriginAndGreensTilesBuiltAfterwards()
    {
        Example.LoadScene(0, 0);
        Green_engine green = Green_engine.instance;
        // Before any time passes only the origin cell is green, and GetGreen there gives the Green
        // field itself.
        Assert.Same(green.Green, green.GetGreen(new Vector2(0, 0)));
        Assert.Single(GreenCells());

        // Ten seconds is 80 frames, in which green must grow by exactly one cell.
        Host.Run(10);
        List<Vector2> cells = GreenCells();
        Assert.Equal(2, cells.Count);
        Assert.Contains(new Vector2(0, 0), cells);

        // After 50 more seconds each green cell must touch another 100 world units away along an
        // axis.
        Host.Run(50);
        cells = GreenCells();
        int greened = 0;
        foreach (Vector2 cell in cells)
        {
            Assert.Contains(cells, other => Math.Abs(other.x - cell.x) + Math.Abs(other.y - cell.y) == 100);
            // Tiles that World built on load, before any growth, give the plain kind.
            string plain = World.instance.GetTileAt(cell.x / 100, cell.y / 100).type.ToString();
            // Only plain kinds that have a green variant count; for those a new Tile built at the
            // cell must be green.
            if (Array.IndexOf(new[] { "flat", "forest", "road", "city1", "city2", "city3", "city4", "corner", "corner2", "slope", "upcorner" }, plain) >= 0)
            {
                greened++;
                Assert.EndsWith("_green", new Tile((int)cell.x / 100, 0, (int)cell.y / 100, 0).type.ToString());
            }
        }
        Assert.True(greened > 0);
    }

    [Fact]
    public void TileGroundIsRoughenedOnItsOwnMesh()
    {
        Example.LoadScene(0, 0);
        Tile tile = TurnedTile();
        GameObject tileObject = TileObject(tile);
        // The prefab keeps its flat square at y 0, while the tile object must hold its own copy,
        // shared with its collider.
        Mesh prefabMesh = Tile_Manager.instance.GetSprite(tile).GetComponent<MeshFilter>().sharedMesh;
        Mesh mesh = tileObject.GetComponent<MeshFilter>().sharedMesh;
        Assert.NotSame(prefabMesh, mesh);
        Assert.Same(mesh, tileObject.GetComponent<MeshCollider>().sharedMesh);

        Vector3[] before = prefabMesh.vertices, after = mesh.vertices;
        for (int i = 0; i < before.Length; i++)
        {
            // Each prefab vertex goes through the turned tile's transform, so noise is read at its
            // world position; noise 0.5 gives height -2.5, and heights run from -10 to 5.
            Vector3 at = tileObject.transform.TransformPoint(before[i]);
            Assert.Equal(0, before[i].y);
            Assert.Equal(Mathf.PerlinNoise(at.x / 100.1f, at.z / 100.1f) * 15 - 10, after[i].y);
        }
    }

    [Fact]
    public void CityTilesAreFurnishedWhereTheirNoiseIsHighEnough()
    {
        Example.LoadScene(0, 0);
        // Each part: 0 long wall, 1 floor, 2 short wall; its offset from the tile; its turn.
        float[,] parts =
        {
            { 0, -46.5f, 3.8f, -4.1f, 0 }, { 0, -1.3f, 3.8f, 45.1f, 90 }, { 0, 48.3f, 3.8f, 0.1f, 180 }, { 0, 2.9f, 3.8f, -49.2f, 270 },
            { 1, 0.5f, 0.3f, -1.5f, 0 },
            { 2, 15.2f, 4.19f, 28.9f, 0 }, { 2, -15.1f, 4.19f, 28.9f, 0 }, { 2, 31f, 3.5f, 14.4f, 90 }, { 2, -0.299f, 3.5f, 14.4f, 90 },
            { 2, -30.7f, 3.5f, 14.4f, 90 }, { 2, 31f, 3.5f, -17.6f, 90 }, { 2, -0.3f, 3.5f, -17.6f, 90 }, { 2, -30.7f, 3.5f, -17.6f, 90 },
            { 2, -15.1f, 4.19f, -32.4f, 0 }, { 2, 15.2f, 4.19f, -32.4f, 0 },
        };
        int placed = 0, left = 0;
        foreach (GameObject tile in LoadedTiles())
        {
            // TilePrefab adds TYPE_city1 to every city kind, so this picks all city tiles.
            if (tile.GetComponent<TYPE_city1>() == null)
            {
                continue;
            }
            Vector3 p = tile.transform.position;
            int expected = 0;
            for (int i = 0; i < parts.GetLength(0); i++)
            {
                Vector3 here = new Vector3(p.x + parts[i, 1], p.y + parts[i, 2], p.z + parts[i, 3]);
                // The z scale is a hundredfold larger than x; below 0.3 a part is left out, and
                // noise 0.55, for example, must give longwall2, floor2 or shortwall1 by kind.
                float noise = Mathf.PerlinNoise(here.x / 100.1f, (here.z / 100.1f) * 100f);
                if (noise < 0.3f)
                {
                    left++;
                    continue;
                }
                expected++;
                string name = parts[i, 0] == 0 ? (noise < 0.5f ? "longwall1" : noise < 0.7f ? "longwall2" : "longwall3")
                    : parts[i, 0] == 1 ? (noise < 0.6f ? "floor2" : "floor1") : (noise < 0.6f ? "shortwall1" : "shortwall2");
                // Parts are matched by world position within 0.01, and the child count must equal
                // the parts kept, so nothing extra is placed.
                Transform part = tile.transform.children.Find(child => Vector3.Distance(child.position, here) < 0.01f);
                Assert.Equal(name + "(Clone)", part.gameObject.name);
                AssertTurned(parts[i, 4], part);
            }
            Assert.Equal(expected, tile.transform.children.Count);
            placed += expected;
        }
        Assert.True(placed > 0 && left > 0);
    }

    [Fact]
    public void FlatAndRoadTilesAreDecoratedWhereTheirNoiseIsLow()
    {
        Example.LoadScene(0, 0);
        int decorated = 0, bare = 0;
        foreach (GameObject tile in LoadedTiles())
        {
            if (tile.GetComponent<TYPE_flat>() == null && tile.GetComponent<TYPE_road>() == null)
            {
                continue;
            }
            Vector3 p = tile.transform.position;
            // Noise is read at the tile's world position plus 0.1, scaled by 12; at 0.4 or more
            // the tile must stay bare with no material.
            float noise = Mathf.PerlinNoise((p.x + 0.1f) * 12f, (p.z + 0.1f) * 12f);
            Material material = tile.GetComponent<MeshRenderer>().material;
            if (noise >= 0.4f)
            {
                bare++;
                Assert.Empty(tile.transform.children);
                Assert.Null(material);
                continue;
            }
            decorated++;
            Transform decoration = Assert.Single(tile.transform.children);
            // Noise 0.25, for example, must give tree2 with no material, at offset -50 + 0.25 *
            // 200 = 0 from the tile, scaled 2.5 and turned 250 degrees.
            Assert.Equal((noise > 0.35f || (noise > 0.2f && noise <= 0.3f) ? "tree2" : "slot1") + "(Clone)", decoration.gameObject.name);
            Assert.Equal(noise > 0.35f || noise <= 0.2f ? "M2" : null, material?.name);
            Assert.True(Vector3.Distance(new Vector3(p.x - 50 + noise * 200, p.y, p.z - 50 + noise * 200), decoration.position) < 0.01f);
            Assert.Equal(new Vector3(noise * 10f, noise * 10f, noise * 10f), decoration.localScale);
            AssertTurned(noise * 1000f, decoration);
        }
        Assert.True(decorated > 0 && bare > 0);
    }

    internal static float Height(int x, int z)
    {
        // Rounding to one decimal makes neighbouring heights tie often, and the terrain test's <=
        // checks count a tie as not lower.
        return (float)Math.Round(Mathf.PerlinNoise(x * 0.025f + Tile.perlinseed, z * 0.025f + Tile.perlinseed), 1);
    }

    internal static string Logged(float seconds)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Host.Run(seconds);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Chunks near the player (in map units) are loaded, and none beyond renderDist chunks.
    /// </summary>
    static void AssertLoadedAround(int x, int z)
    {
        // Chunks within 8 map units of the player must be loaded and those beyond renderDist *
        // Chunk.size must not; in between either passes. x / 4 * 4 truncates toward zero, so for x
        // -5 the scan starts at -44.
        for (int cx = x / 4 * 4 - 40; cx <= x + 40; cx += 4)
        {
            for (int cz = z / 4 * 4 - 40; cz <= z + 40; cz += 4)
            {
                float distance = Vector3.Distance(new Vector3(x, 0, z), new Vector3(cx, 0, cz));
                Chunk chunk = World.instance.GetChunkAt(cx, cz);
                Assert.True(distance > 8 || chunk != null);
                Assert.True(distance <= World.instance.renderDist * Chunk.size || chunk == null);
            }
        }
    }

    static void MakeGreen(int x, int z)
    {
        // Reaches the private greenMap, keyed by world coordinates, so a cell can be marked green
        // without waiting for growth.
        FieldInfo cells = typeof(Green_engine).GetField("greenMap", BindingFlags.NonPublic | BindingFlags.Instance);
        ((Dictionary<Vector2, int>)cells.GetValue(Green_engine.instance))[new Vector2(x * 100, z * 100)] = 1;
    }

    static List<Vector2> GreenCells()
    {
        List<Vector2> cells = new List<Vector2>();
        // Scans 21 by 21 world positions 100 apart, covering map -10 to 10 on each axis.
        for (int x = -1000; x <= 1000; x += 100)
        {
            for (int z = -1000; z <= 1000; z += 100)
            {
                if (Green_engine.instance.CheckGreen(new Vector2(x, z)))
                {
                    cells.Add(new Vector2(x, z));
                }
            }
        }
        return cells;
    }

    static IEnumerable<GameObject> LoadedTiles()
    {
        // Chunk origins -12 to 8 in steps of 4 cover map -12 to 11 on each axis; an unloaded slot
        // yields no tiles.
        for (int x = -12; x <= 8; x += 4)
        {
            for (int z = -12; z <= 8; z += 4)
            {
                Chunk chunk = World.instance.GetChunkAt(x, z);
                foreach (Transform tile in chunk == null ? new List<Transform>() : chunk.transform.children)
                {
                    yield return tile.gameObject;
                }
            }
        }
    }

    static GameObject TileObject(Tile tile)
    {
        Chunk chunk = World.instance.GetChunkAt(tile.x / 100, tile.z / 100);
        // Tile objects are named Tile, world x, an underscore and world z, e.g. Tile400_-800.
        return chunk.transform.children.Find(child => child.gameObject.name == "Tile" + tile.x + "_" + tile.z).gameObject;
    }

    static Tile TurnedTile()
    {
        // Walks along map z 1 from x -8 until a tile with a non-zero rot turns up.
        for (int x = -8; ; x++)
        {
            Tile tile = World.instance.GetTileAt(x, 1);
            if (tile.rot != 0)
            {
                return tile;
            }
        }
    }

    /// <summary>
    /// The object's forward points the given number of degrees round from world forward.
    /// </summary>
    static void AssertTurned(float degrees, Transform transform)
    {
        // The point ahead is divided by scale, so after TransformPoint it lies one world unit
        // ahead even on a scaled object; 90 degrees must point along +x, as the expected direction
        // is (sin, 0, cos).
        Vector3 ahead = transform.TransformPoint(new Vector3(0, 0, 1 / transform.localScale.z));
        Vector3 at = transform.position;
        double radians = degrees * Math.PI / 180;
        Assert.True(Vector3.Distance(new Vector3((float)Math.Sin(radians), 0, (float)Math.Cos(radians)), new Vector3(ahead.x - at.x, ahead.y - at.y, ahead.z - at.z)) < 0.001f);
    }
}
