/*
 * Tests check tile classification, reloading and growth through xUnit facts. The first three load
 * a scene at the origin before building tiles or moving the player. The last creates its own
 * engines and runs them through one Host frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void FixedCellsSkipClassification()
    {
        Example.LoadScene(0, 0);
        // The origin tile is expected to come back as set, and the tile at (-15, -3) as a tower
        // with rotation 0.
        Assert.Equal(Tile.Type.set, new Tile(0, 0, 0, 0).type);
        Tile tower = new Tile(-15, 0, -3, 0);
        Assert.Equal(Tile.Type.tower, tower.type);
        Assert.Equal(0, tower.rot);
    }

    [Fact]
    public void EveryTwentiethRowAndColumnGivesRoadKinds()
    {
        Example.LoadScene(0, 0);
        string[] kinds = { "road", "road1", "road2", "road3", "flat_high", "flat_low", "shore", "empty" };
        int roads = 0;
        // Walks 120 cells along column x = -20 and row z = 40; every type must be one of the eight
        // listed kinds, and at least one must be a plain road.
        for (int i = -60; i < 60; i++)
        {
            foreach (Tile tile in new[] { new Tile(-20, 0, i, 0), new Tile(i, 0, 40, 0) })
            {
                Assert.Contains(tile.type.ToString(), kinds);
                roads += tile.type == Tile.Type.road ? 1 : 0;
            }
        }
        Assert.True(roads > 0);
    }

    [Fact]
    public void ReloadsOnlyAfterAMoveOfMoreThan200UnitsAndOncePerTick()
    {
        GameObject player = Example.LoadScene(0, 0);
        player.transform.position = new Vector3(200, 0, -200);
        // Moving to (200, -200) must log nothing over 8 ticks, while the next move must log
        // exactly one load within 4 ticks.
        Assert.Equal("", JobTests.Logged(8));
        player.transform.position = new Vector3(-201, 0, 201);
        Assert.Equal("load", JobTests.Logged(4).Trim());
    }

    [Fact]
    public void GrowthPicksEachOfTheFourNeighboursEquallyOften()
    {
        GameObject[] objects = new GameObject[2000];
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i] = new GameObject("Green_engine");
            objects[i].AddComponent<Green_engine>();
        }
        Host.Load(objects);
        Host.Run(Host.frameTime);

        Vector2[] neighbours = { new Vector2(0, 100), new Vector2(0, -100), new Vector2(100, 0), new Vector2(-100, 0) };
        foreach (Vector2 neighbour in neighbours)
        {
            int greened = objects.Count(o => o.GetComponent<Green_engine>().CheckGreen(neighbour));
            // 2000 engines over four neighbours average 500 each, and the window allows a spread
            // of 100 either side.
            Assert.InRange(greened, 400, 600);
        }
    }
}
