/*
 * Builds one terrain tile of a grid from its integer coordinates. Perlin noise gives a rounded
 * height for the cell and its eight neighbours, and which neighbours are not lower picks a shape
 * (flat, corner, upcorner, slope or empty) with a rotation. A second, finer noise sample is forced
 * to zero on every twentieth row and column, and it turns the shape into road, city, forest or
 * shore variants. A query to Green_engine then picks the green variant where one exists. Later
 * type changes go through SetTileType, which notifies callbacks added with
 * RegisterOnTileTypeChange, and Tile_Manager reads type and rot to choose a prefab and rotation.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

public class Tile
{
    /// <summary>
    /// Set by the constructor and afterwards only through SetTileType, which also notifies
    /// listeners.
    /// </summary>
    public Type type { get; private set; }
    /// <summary>
    /// World position along x: the grid column times 100, so neighbouring tiles sit 100 units
    /// apart.
    /// </summary>
    public int x { get; private set; }
    /// <summary>
    /// Vertical world position, derived in the constructor from the rounded height noise of this
    /// cell alone.
    /// </summary>
    public float y { get; private set; }
    /// <summary>
    /// World position along z: the grid row times 100.
    /// </summary>
    public int z { get; private set; }
    /// <summary>
    /// Rotation in degrees chosen together with the shape: 0, 90, 180 or 270. It stays 0 for the
    /// set, tower and empty cases, and only the constructor sets it.
    /// </summary>
    public int rot { get; private set; }

    /// <summary>
    /// Offset added to both the height and the city noise lookups. Because it is static, changing
    /// it alters every tile built afterwards but not tiles that already exist.
    /// </summary>
    public static float perlinseed = 0.9f;
    /// <summary>
    /// Height noise step per grid cell. At 0.025, adjacent cells sample nearly the same value, so
    /// after rounding to tenths most neighbours tie and large areas come out flat.
    /// </summary>
    private float perlinscale = 0.025f;
    /// <summary>
    /// City noise step per cell, eight times the height step, so city, forest and flat patches
    /// change over a few tiles rather than dozens.
    /// </summary>
    private float perlinscale2 = 0.2f;
    private float perlinmag = 500;

    /// <summary>
    /// Stays null until RegisterOnTileTypeChange adds a callback.
    /// </summary>
    Action<Tile> OnTileTypeChange;

    public enum Type
    {
        /// <summary>
        /// Tile_Manager.GetSprite matches these names as strings, so renaming a member needs the
        /// same change to its case label there.
        /// </summary>
        empty, flat, flat_green, slope, slope_green, corner, corner_green, corner2, upcorner, upcorner2, upcorner_green, city1, city2, city3, city4, city1_green, city2_green, city3_green, city4_green, flat_low, flat_high, forest, forest_green, road, road1, road2, road3, road_green, set, shore, shore2, tower
    }

    /// <summary>
    /// Height and rotation come from the noise, with x and z taken as grid indices. Every path sets
    /// type before leaving, and the returns inside the switch below only end construction.
    /// </summary>
    public Tile(int x, int y, int z, int rot)
    {
        // Perlin noise height values
        float yval = (float)Math.Round(Mathf.PerlinNoise(x * perlinscale + perlinseed, z * perlinscale + perlinseed), 1); //middle
        // Each sample is rounded to one decimal, so two cells count as level when their noise
        // falls in the same tenth. The neighbours step one cell along x for right and left and
        // along z for up and down.
        float yvaln = (float)Math.Round(Mathf.PerlinNoise(x * perlinscale + perlinseed, ((z + 1) * perlinscale + perlinseed)), 1); //up
        float yvaln2 = (float)Math.Round(Mathf.PerlinNoise(((x + 1) * perlinscale + perlinseed), ((z + 1) * perlinscale + perlinseed)), 1); //up right
        float yvaln3 = (float)Math.Round(Mathf.PerlinNoise(((x + 1) * perlinscale + perlinseed), z * perlinscale + perlinseed), 1); //right
        float yvaln4 = (float)Math.Round(Mathf.PerlinNoise(((x + 1) * perlinscale + perlinseed), ((z - 1) * perlinscale + perlinseed)), 1); //down right
        float yvaln5 = (float)Math.Round(Mathf.PerlinNoise((x * perlinscale + perlinseed), ((z - 1) * perlinscale + perlinseed)), 1); //down
        float yvaln6 = (float)Math.Round(Mathf.PerlinNoise(((x - 1) * perlinscale + perlinseed), ((z - 1) * perlinscale + perlinseed)), 1); //down left
        float yvaln7 = (float)Math.Round(Mathf.PerlinNoise(((x - 1) * perlinscale + perlinseed), z * perlinscale + perlinseed), 1); //left
        float yvaln8 = (float)Math.Round(Mathf.PerlinNoise(((x - 1) * perlinscale + perlinseed), ((z + 1) * perlinscale + perlinseed)), 1); //up left
        // Worked example: a yval of 0.3 gives 75 here and -925 after the subtraction below, so
        // heights move in steps of 25 per tenth.
        float fakeyval = yval * 250f;

        this.x = x * 100;
        this.y = fakeyval - 1000;
        this.z = z * 100;

        // Two fixed grid cells override the noise: (0,0) becomes set and (-15,-3) becomes tower,
        // with rot left at 0 and no green or city variant.
        if (x == 0 && z == 0)
        {
            type = Type.set;
        }
        else if (x == -15 && z == -3)
        {
            type = Type.tower;
        }
        else
        {
            // Perlin noise for city values
            float cityval;

            // Every column and row whose index is a multiple of 20 gets cityval 0, which the
            // switch reads as road. C# remainder keeps this true for negative indices too, since
            // -20 % 20 is 0.
            if (x % 20 == 0)
            {
                cityval = 0;
            }
            else if (z % 20 == 0)
            {
                cityval = 0;
            }
            else
            {
                // Elsewhere the finer city noise is used, and its value chooses between city, flat
                // and forest below.
                cityval = Mathf.PerlinNoise(x * perlinscale2 + perlinseed, z * perlinscale2 + perlinseed);
            }

            // Generate tile type

            bool up = (yval <= yvaln);
            // Each flag is true when that neighbour is at least as high as this cell, so equal
            // heights count as not lower. The shape tests below read these eight flags in a fixed
            // order, and the first match wins.
            bool right = (yval <= yvaln3);
            bool down = (yval <= yvaln5);
            bool left = (yval <= yvaln7);
            
            bool upright = (yval <= yvaln2);
            bool downright = (yval <= yvaln4);
            bool downleft = (yval <= yvaln6);
            bool upleft = (yval <= yvaln8);

            String answer;
            // No neighbour is lower, meaning the cell is level with or below its surroundings, so
            // the shape is flat at rot 0.
            if (up && left && right && down && upright && downright && downleft && upleft)
            {
                this.rot = 0;
                answer = "flat";
            }
            else if ((up && right) && !(left || down))
            {
                // Corners: exactly two adjacent cardinal neighbours are not lower and the other
                // two are lower, and rot turns the corner toward them. For example, up and right
                // give 90 and up and left give 0.
                this.rot = 90;
                answer = "corner";
            }
            else if ((!up && !right) && left && down)
            {
                this.rot = 270;
                answer = "corner";
            }
            else if ((up && !right && !down) && left)
            {
                this.rot = 0;
                answer = "corner";
            }
            else if (((!up) && right && down) && !(left))
            {
                this.rot = 180;
                answer = "corner";
            }
            else if ((up && left && right && down && upright && downright && !downleft) && upleft)
            {
                // Upcorners: all four cardinals are not lower and exactly one diagonal is lower;
                // here that is downleft, giving 180. Two or more lower diagonals match neither
                // these tests nor the slope tests, so the tile ends as empty.
                this.rot = 180;
                answer = "upcorner";
            }
            else if ((up && left && right && down && !upright) && downright && downleft && upleft)
            {
                this.rot = 0;
                answer = "upcorner";
            }
            else if ((up && left && right && down && upright && !downright) && downleft && upleft)
            {
                this.rot = 90;
                answer = "upcorner";
            }
            else if ((up && left && right && down && upright && downright && downleft && !upleft))
            {
                this.rot = 270;
                answer = "upcorner";
            }
            else if (up && !down)
            {
                // Slopes are tested only after every corner and upcorner test fails, with up/down
                // checked before right/left. For example, up, left and right not lower but down
                // lower gives a slope at 180.
                this.rot = 180;
                answer = "slope";
            }
            else if (!up && down)
            {
                this.rot = 0;
                answer = "slope";
            }
            else if (right && !left)
            {
                this.rot = 270;
                answer = "slope";
            }
            else if (!right && left)
            {
                this.rot = 90;
                answer = "slope";
            }
            else
            {
                // Ridges and peaks land here, for example all four cardinals lower, or only left
                // and right not lower.
                answer = "empty";
            }

            // Queries Green_engine.instance with the same world position stored in x and z, so
            // that instance must exist before any tile is built. The flag only picks plain versus
            // _green types and is not consulted for high, low, shore or numbered road types.
            bool greensquare = Green_engine.instance.CheckGreen(new Vector2(x * 100, z * 100));

            switch (answer)
            {
                case "flat":
                    // Height is tested before cityval, so flat tiles above 0.7 or below 0.3 become
                    // flat_high or flat_low even on a road line.
                    if (yval > 0.7f)
                    {
                        type = Type.flat_high;
                        return;
                    }
                    else if (yval < 0.3f)
                    {
                        type = Type.flat_low;
                        return;
                    }
                    else if (cityval == 0) //Road
                    {
                        if (greensquare)
                        {
                            type = Type.road_green;
                        }
                        else
                        {
                            type = Type.road;
                        }
                        return;
                    }
                    else if (cityval > 0.8f) //City 4
                    {
                        // City bands for flat tiles start above 0.5 (city1) and end above 0.8
                        // (city4). For example, cityval 0.65 on a non-green tile gives city2.
                        if (greensquare)
                        {
                            type = Type.city4_green;
                        }
                        else
                        {
                            type = Type.city4;
                        }
                        return;
                    }
                    else if (cityval > 0.7) //City 3
                    {
                        if (greensquare)
                        {
                            type = Type.city3_green;
                        }
                        else
                        {
                            type = Type.city3;
                        }
                        return;
                    }
                    else if (cityval > 0.6f) //City 2
                    {
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else if (cityval > 0.5f) //City 1
                    {
                        if (greensquare)
                        {
                            type = Type.city1_green;
                        }
                        else
                        {
                            type = Type.city1;
                        }
                        return;
                    }
                    else if (cityval > 0.6f) //Flat
                    {
                        if (greensquare)
                        {
                            type = Type.flat_green;
                        }
                        else
                        {
                            type = Type.flat;
                        }
                        return;
                    }
                    else if (cityval < 0.2f) //Forest
                    {
                        // Values below 0.2 give forest, while values from 0.2 up to 0.5 reach the
                        // final branch and stay flat.
                        if (greensquare)
                        {
                            type = Type.forest_green;
                        }
                        else
                        {
                            type = Type.forest;
                        }
                        return;
                    }
                    else //Broken Tile..?
                    {
                        if (greensquare)
                        {
                            type = Type.flat_green;
                        }
                        else
                        {
                            type = Type.flat;
                        }
                        return;
                    }
                case "corner":
                    // Corner tiles test height first, so a corner below 0.4 becomes shore even
                    // where cityval is 0.
                    if (yval < 0.4f)
                    {
                        type = Type.shore;
                        return;
                    }
                    else if (cityval == 0) //Road
                    {
                        type = Type.road1;
                        return;
                    }
                    else if (cityval > 0.9f) //City 4
                    {
                        if (greensquare)
                        {
                            type = Type.city4_green;
                        }
                        else
                        {
                            type = Type.city4;
                        }
                        return;
                    }
                    else if (cityval > 0.8f) //City 3
                    {
                        if (greensquare)
                        {
                            type = Type.city3_green;
                        }
                        else
                        {
                            type = Type.city3;
                        }
                        return;
                    }
                    else if (cityval > 0.7f) //City 2
                    {
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else if (cityval > 0.6f) //City 2
                    {
                        // The bands above 0.7 and above 0.6 both give city2, so corners take city
                        // types only above 0.6 and never become city1; upcorners and slopes below
                        // follow the same pattern.
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else if (cityval > 0.25f) //Flat
                    {
                        if (greensquare)
                        {
                            // Between 0.25 and 0.6 a corner keeps its shape. At or below 0.25 a
                            // non-green corner becomes corner2 instead, while a green one stays
                            // corner_green.
                            type = Type.corner_green;
                        }
                        else
                        {
                            type = Type.corner;
                        }
                        return;
                    }
                    else //Broken Tile..?
                    {
                        if (greensquare)
                        {
                            type = Type.corner_green;
                        }
                        else
                        {
                            type = Type.corner2;
                        }
                        return;
                    }
                case "upcorner":
                    // Upcorners have no height test, so they never become shore. cityval 0 gives
                    // road2, and values of 0.6 or less keep the upcorner shape.
                    if (cityval == 0)
                    {
                        type = Type.road2;
                        return;
                    }
                    else if (cityval > 0.9f) //City 4
                    {
                        if (greensquare)
                        {
                            type = Type.city4_green;
                        }
                        else
                        {
                            type = Type.city4;
                        }
                        return;
                    }
                    else if (cityval > 0.8f) //City 3
                    {
                        if (greensquare)
                        {
                            type = Type.city3_green;
                        }
                        else
                        {
                            type = Type.city3;
                        }
                        return;
                    }
                    else if (cityval > 0.7f) //City 2
                    {
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else if (cityval > 0.6f) //City 2
                    {
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else //Broken Tile..?
                    {
                        if (greensquare)
                        {
                            type = Type.upcorner_green;
                        }
                        else
                        {
                            type = Type.upcorner;
                        }
                        return;
                    }
                case "slope":
                    // Slopes test the road line before height, the reverse of corners, so a low
                    // slope on a multiple-of-20 row or column becomes road3 rather than shore2.
                    if (cityval == 0)
                    {
                        type = Type.road3;
                        return;
                    }
                    else if (yval < 0.4f)
                    {
                        type = Type.shore2;
                        return;
                    }
                    else if (cityval > 0.9f) //City 4
                    {
                        if (greensquare)
                        {
                            type = Type.city4_green;
                        }
                        else
                        {
                            type = Type.city4;
                        }
                        return;
                    }
                    else if (cityval > 0.8f) //City 3
                    {
                        if (greensquare)
                        {
                            type = Type.city3_green;
                        }
                        else
                        {
                            type = Type.city3;
                        }
                        return;
                    }
                    else if (cityval > 0.7f) //City 2
                    {
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else if (cityval > 0.6f) //City 2
                    {
                        if (greensquare)
                        {
                            type = Type.city2_green;
                        }
                        else
                        {
                            type = Type.city2;
                        }
                        return;
                    }
                    else //Broken Tile..?
                    {
                        if (greensquare)
                        {
                            type = Type.slope_green;
                        }
                        else
                        {
                            type = Type.slope;
                        }
                        return;
                    }
                default:
                    // Only the empty shape reaches here.
                    type = Type.empty;
                    return;        
            }
        }
    }

    /// <summary>
    /// Calls each callback registered through RegisterOnTileTypeChange; with none registered it
    /// only sets the type.
    /// </summary>
    public void SetTileType(Type type)
    {
        this.type = type;
        // Callbacks run after the new type is stored and receive this tile, so they can read the
        // updated type.
        OnTileTypeChange?.Invoke(this);
    }

    public void RegisterOnTileTypeChange(Action<Tile> callback)
    {
        // Delegate combination keeps every added callback, so adding the same one twice makes it
        // run twice per change.
        OnTileTypeChange += callback;
    }
}
