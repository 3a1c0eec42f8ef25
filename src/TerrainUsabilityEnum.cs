/// <summary>
/// Ordered from worst to best; the value is also the score of RandomUtils.PickRandomHighestScoring, which never
/// picks a negative score, so Banned is below 0 and NoMatch is 0.
/// </summary>
public enum TerrainUsabilityEnum {
    Banned = -1,
    NoMatch = 0,
    TerrainMatch = 1,
    FeatureMatch = 2,
    Preferred = 3
}
