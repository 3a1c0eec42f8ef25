/*
 * Decides whether a hazard is excluded for a given stage type and terrain. Only Quicksand and
 * ShapeshiftLock can be banned.
 */
using UnityEngine;

public static class HazardEnumExtensions {
    public static bool IsBanned(this HazardEnum hazard, StageTypeEnum stageType, TerrainEnum terrain) {
        bool value = false;

        // Each case ORs its conditions into value. Quicksand is banned outside squad stages or on
        // water, and ShapeshiftLock is banned on lava.
        switch (hazard)
        {
            case HazardEnum.Quicksand:
                value = value || !stageType.IsSquad();
                value = value || terrain == TerrainEnum.Water;
                break;
            case HazardEnum.ShapeshiftLock:
                value = value || terrain == TerrainEnum.Lava;
                break;
        }
        return value;
    }
}
