// Stand-in for the PlayMaker add-on: src/Tile.cs imports its namespace and uses nothing from it,
// so this only declares the namespace.
namespace HutongGames.PlayMaker
{
    class Namespace
    {
    }
}
