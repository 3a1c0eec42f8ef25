using UnityEngine;

public static class TerrainEnumExtensionMethods
{
    /// <summary>
    /// Water and lava keep their own navigation; every other terrain is plain ground.
    /// </summary>
    public static MapNavEnum GetNavigationType(this TerrainEnum terrain)
    {
        MapNavEnum nav = MapNavEnum.Default;
        switch (terrain)
        {
            case TerrainEnum.Water:
                nav = MapNavEnum.Water;
                break;
            case TerrainEnum.Lava:
                nav = MapNavEnum.Lava;
                break;
            default:
                break;
        }
        return nav;
    }

    /// <summary>
    /// Lava counts as neither land nor water; None and Undefined are no terrain at all.
    /// </summary>
    public static bool IsLand(this TerrainEnum terrain)
    {
        return terrain != TerrainEnum.Water && terrain != TerrainEnum.Lava
            && terrain != TerrainEnum.None && terrain != TerrainEnum.Undefined;
    }

    /// <summary>
    /// Extra map vision range for a player standing on this terrain: a road adds one tile.
    /// </summary>
    public static int GetVisibilityBonus(this TerrainEnum terrain, bool hasRoad)
    {
        return hasRoad ? 1 : 0;
    }

    /// <summary>
    /// Vision cost of looking across a tile of this terrain. Every terrain listed here is open
    /// ground or fluid, so each tile costs one whether or not a path crosses it.
    /// </summary>
    public static int GetVisibilityCost(this TerrainEnum terrain, bool hasPath)
    {
        return 1;
    }
}
