/// <summary>
/// Active modules start at 10000 and passive ones at 20000 (ModuleEnumExtensionMethods.IsPassive). The drones
/// must stay together from BladeShieldDrone to PoisonDrone (IsDrone).
/// </summary>
public enum ModuleEnum {
    None = 0,
    SubModule = 1,

    Dash = 10000,
    ProjectileDetonation,
    GatlingGun,
    ForceField,
    Flamethrower,
    BoomerangBlade,
    Lightning,
    BeamSword,
    Teleport,
    PetrifyingBeam,
    MindControlField,
    FreezeGun,
    RocketHammer,
    Rewind,

    MultiJump = 20000,
    HighJump,
    Hover,
    WaterTurbines,
    SensorScramble,
    LongRangeSensors,
    Resonance,
    ReflectMelee,
    Homing,
    Spread,
    IncendiaryMelee,
    IncendiaryRanged,
    PoisonMelee,
    PoisonRanged,
    DoomMelee,
    DoomRanged,
    BladeShieldDrone,
    GunDrone,
    BeamDrone,
    FlameDrone,
    FreezeDrone,
    PoisonDrone
}
