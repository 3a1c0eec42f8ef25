/// <summary>
/// Adding values at the end keeps the stored numbers of existing ones valid.
/// </summary>
public enum ModulableValueType {
    ExtraJumps,
    JumpSpeed,
    Hover,
    Homing,
    Reflect,
    Resonance,
    Spread,
    SensorScramble,
    MapVisionRange,
    UnderwaterMovement,
    UnderwaterSpeed
}
