/*
 * Classifies modules as empty, active, passive or drone, and supplies their unlock costs and
 * default unlock state. The static price table drives both the cost and the default state. Passive
 * status depends only on the numeric enum value being at or above a fixed threshold. A second
 * class tells which module slot types hold active modules.
 */
using UnityEngine;

internal static class ModuleEnumExtensionMethods {

    /// <summary>
    /// Maps each module to its unlock cost. A cost of 0 means the module starts unlocked. A module
    /// missing from this table is priced through the fallback in GetUnlockCost.
    /// </summary>
    private static MyDictionary<ModuleEnum, int> UnlockPrices = new MyDictionary<ModuleEnum, int>()
    {
        { ModuleEnum.Dash,                      0 },
        { ModuleEnum.ProjectileDetonation,      0 },
        { ModuleEnum.GatlingGun,                0 },
        { ModuleEnum.ForceField,                0 },
        { ModuleEnum.Flamethrower,              0 },
        { ModuleEnum.BoomerangBlade,            0 },

        { ModuleEnum.Lightning,                 5 },
        { ModuleEnum.BeamSword,                 10 },
        { ModuleEnum.Teleport,                  15 },
        { ModuleEnum.PetrifyingBeam,            20 },
        { ModuleEnum.MindControlField,          25 },
        { ModuleEnum.FreezeGun,                 50 },
        { ModuleEnum.RocketHammer,              70 },
        { ModuleEnum.Rewind,                    90 },
        
        { ModuleEnum.MultiJump,                 0 },
        { ModuleEnum.HighJump,                  0 },
        { ModuleEnum.Resonance,                 0 },
        { ModuleEnum.ReflectMelee,              0 },
        { ModuleEnum.Homing,                    0 },
        { ModuleEnum.LongRangeSensors,          0 },
        { ModuleEnum.SensorScramble,            0 },
        { ModuleEnum.WaterTurbines,             0 },
        
        { ModuleEnum.GunDrone,                  5 },
        { ModuleEnum.IncendiaryMelee,           6 },
        { ModuleEnum.PoisonRanged,              8 },
        { ModuleEnum.Hover,                     10 },
        { ModuleEnum.FlameDrone,                12 },
        { ModuleEnum.PoisonMelee,               15 },
        { ModuleEnum.DoomRanged,                20 },
        { ModuleEnum.Spread,                    25 },
        { ModuleEnum.PoisonDrone,               30 },
        { ModuleEnum.DoomMelee,                 40 },
        { ModuleEnum.IncendiaryRanged,          60 },
        { ModuleEnum.BeamDrone,                 80 },
        { ModuleEnum.FreezeDrone,               100 }
    };

    /// <summary>
    /// Any module whose underlying value is at least 20000 is passive.
    /// </summary>
    private const int FirstPassiveModuleId = 20000;

    public static bool IsEmpty(this ModuleEnum module)
    {
        return module == ModuleEnum.None || module == ModuleEnum.SubModule;
    }

    /// <summary>
    /// A module is active when it is neither empty nor passive. For example, None is empty and
    /// therefore not active.
    /// </summary>
    public static bool IsActive(this ModuleEnum module)
    {
        return !module.IsEmpty() && !module.IsPassive();
    }

    public static bool IsPassive(this ModuleEnum module)
    {
        return (int)module >= FirstPassiveModuleId;
    }

    public static UnlockStateEnum GetDefaultUnlockState(this ModuleEnum module)
    {
        // Dash costs 0, so it gets Unlocked_Unseen. Lightning costs 5, so it gets Locked. An
        // unlisted module falls back to 100 and is also Locked.
        return (module.GetUnlockCost() == 0) ? UnlockStateEnum.Unlocked_Unseen : UnlockStateEnum.Locked;
    }

    public static int GetUnlockCost(this ModuleEnum module)
    {
        int cost;
        // A module missing from UnlockPrices logs an error and costs 100.
        if (!UnlockPrices.TryGetValue(module, out cost))
        { 
            Log.Err("Unknown unlock cost for module " + module);
            cost = 100;
        }
        return cost;
    }

    public static bool IsDrone(this ModuleEnum module)
    {
        bool isDrone = false;
        // This is an inclusive range test on the enum's declared order. A drone counts only if it
        // is declared between BladeShieldDrone and PoisonDrone.
        if (module >= ModuleEnum.BladeShieldDrone && module <= ModuleEnum.PoisonDrone)
        {
            isDrone = true;
        }
        return isDrone;
    }

    public static bool CanChangeForm(this ModuleEnum module)
    {
        bool ret = false;
        // Only these six modules return true.
        switch (module)
        {
            case ModuleEnum.BeamSword:
            case ModuleEnum.RocketHammer:
            case ModuleEnum.BoomerangBlade:
            case ModuleEnum.MindControlField:
            case ModuleEnum.Lightning:
            case ModuleEnum.GatlingGun:
                ret = true;
                break;
        }
        return ret;
    }
}

public static class ModuleSlotExtension {
    /// <summary>
    /// Normal, CantSwap and CantReplace slots count as active. Every other slot type returns false.
    /// </summary>
    public static bool IsActive(this ModuleSlotType slotType) {
        return slotType == ModuleSlotType.Normal ||
               slotType == ModuleSlotType.CantSwap ||
               slotType == ModuleSlotType.CantReplace;
    }
}
