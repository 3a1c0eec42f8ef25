/// <summary>
/// Only the world simulation test loops over it, as an int range from Egypt to Amazon: the first and
/// the last of the six world tiers, numbered from 1 (WorldSequenceGenerator, WorldManager.WorldsPerTier).
/// </summary>
public enum WorldTierEnum {
    Egypt = 1,
    Amazon = 6
}
