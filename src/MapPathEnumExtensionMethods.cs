/*
 * Converts a map path into the navigation type used for movement. Any path that is not road, river
 * or lava river counts as easy terrain.
 */
using UnityEngine;

internal static class MapPathEnumExtensionMethods
{
	public static MapNavEnum GetNavigationType(this MapPathEnum path)
	{
        MapNavEnum nav = MapNavEnum.EasyTerrain;
        // Road maps to Road, River to Water and LavaRiver to Lava. Everything else stays
        // EasyTerrain.
        switch (path)
		{
			case MapPathEnum.Road:
				nav = MapNavEnum.Road;
				break;
			case MapPathEnum.River:
				nav = MapNavEnum.Water;
				break;
			case MapPathEnum.LavaRiver:
				nav = MapNavEnum.Lava;
				break;
            default:
                break;
		}
        return nav;
	}
}
