/*
 * Holds one prefab per tile type and maps a Tile to its prefab and rotation. Awake stores the
 * component in a static instance, so callers reaching it through instance need Awake to have run
 * first, and a second component would replace the first. GetSprite compares the type's name as a
 * string against fixed labels, and GetRot returns the rotation the Tile chose.
 */
using UnityEngine;

public class Tile_Manager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake and used by other code to reach GetSprite and GetRot.
    /// </summary>
    public static Tile_Manager instance;
    /// <summary>
    /// Each prefab field pairs with the Tile.Type member of the same name through a case label in
    /// GetSprite.
    /// </summary>
    public GameObject flat;
    public GameObject corner;
    public GameObject corner2;
    public GameObject slope;
    public GameObject upcorner;
    public GameObject upcorner2;
    public GameObject empty;
    public GameObject city1;
    public GameObject city2;
    public GameObject city3;
    public GameObject city4;
    public GameObject forest;
    public GameObject flat_low;
    public GameObject flat_high;
    public GameObject road;
    public GameObject flat_green;
    public GameObject corner_green;
    public GameObject slope_green;
    public GameObject upcorner_green;
    public GameObject city1_green;
    public GameObject city2_green;
    public GameObject city3_green;
    public GameObject city4_green;
    public GameObject forest_green;
    public GameObject road_green;
    public GameObject set;
    public GameObject shore;
    public GameObject shore2;
    public GameObject road1;
    public GameObject road2;
    public GameObject road3;
    public GameObject tower;
    
    void Awake()
    {
        instance = this;
    }

    void LoadSprites()
    {
    }

    public GameObject GetSprite(Tile tile)
    {
        // Switches on the enum's name rather than its value, so each label must spell a Type
        // member exactly. A misspelled or missing label falls through to default.
        switch (tile.type.ToString())
        {
            case "flat":
                return flat;
            case "slope":
                return slope;
            case "corner":
                return corner;
            case "upcorner":
                return upcorner;
            case "corner2":
                return corner2;
            case "upcorner2":
                return upcorner2;
            case "empty":
                return empty;
            case "city1":
                return city1;
            case "city2":
                return city2;
            case "city3":
                return city3;
            case "city4":
                return city4;
            case "forest":
                return forest;
            case "flat_high":
                return flat_high;
            case "flat_low":
                return flat_low;
            case "road":
                return road;
            case "flat_green":
                return flat_green;
            case "slope_green":
                return slope_green;
            case "corner_green":
                return corner_green;
            case "upcorner_green":
                return upcorner_green;
            case "city1_green":
                return city1_green;
            case "city2_green":
                return city2_green;
            case "city3_green":
                return city3_green;
            case "city4_green":
                return city4_green;
            case "forest_green":
                return forest_green;
            case "road_green":
                return road_green;
            case "set":
                return set;
            case "shore":
                return shore;
            case "shore2":
                return shore2;
            case "road1":
                return road1;
            case "road2":
                return road2;
            case "road3":
                return road3;
            case "tower":
                return tower;
            // Every current Type member has a label, so this branch is reached only by a member
            // added without one, which then shows the flat prefab.
            default:
                return flat;
        }
    }

    /// <summary>
    /// rot is set only in the Tile constructor, so a tile whose type later changes through
    /// SetTileType keeps its original rotation.
    /// </summary>
    public int GetRot(Tile tile)
    {
        return tile.rot;
    }
}
