/// <summary>
/// FLYING and HOVERING are the older upper-case names of Jet and Hover. SLOW only marks slow enemies for the
/// enemy selector's weighting.
/// </summary>
public enum MobilityType {
    Ground,
    Hover,
    Jet,
    Underwater,
    WaterSurface,
    AirAndUnderwater,
    SLOW,
    FLYING = Jet,
    HOVERING = Hover
}
