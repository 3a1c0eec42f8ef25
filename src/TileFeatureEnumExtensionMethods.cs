/*
 * Derives map navigation from tile features and groups roads and bridges. City tiles navigate like
 * roads, but IsRoad does not include them.
 */
using UnityEngine;

internal static class TileFeatureEnumExtensionMethods
{
    public static MapNavEnum GetNavigationType(this FeatureEnum feature)
    {
        MapNavEnum nav = MapNavEnum.EasyTerrain;
        // Road, both bridge types and City give Road navigation. River gives Water and LavaRiver
        // gives Lava. Anything else is EasyTerrain.
        switch (feature)
        {
            case FeatureEnum.Road:
            case FeatureEnum.Bridge:
            case FeatureEnum.LavaBridge:
            case FeatureEnum.City:
                nav = MapNavEnum.Road;
                break;
            case FeatureEnum.River:
                nav = MapNavEnum.Water;
                break;
            case FeatureEnum.LavaRiver:
                nav = MapNavEnum.Lava;
                break;
            default:
                break;
        }
        return nav;
    }

    public static bool IsRoad(this FeatureEnum feature)
    {
        // Road and both bridge kinds count as roads. City does not.
        return (feature == FeatureEnum.Road || feature.IsBridge());
    }

    public static bool IsBridge(this FeatureEnum feature)
    {
        return (feature == FeatureEnum.Bridge || feature == FeatureEnum.LavaBridge);
    }
}
