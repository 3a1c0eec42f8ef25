/// <summary>
/// Hazard kinds spaced by hundreds, with IceStorm at 150 next to LightningStorm.
/// </summary>
public enum HazardEnum{
    None=0,
    LightningStorm=100,
    IceStorm=150,
    ShapeshiftLock=200,
    Fog=300,
    Quicksand=400,
    GravityStorm=500,
    Magnetic=600,
    Wormhole=700,
    Volcanic=800
}
