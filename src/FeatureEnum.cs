/// <summary>
/// Map feature kinds; Undefined is 0 and so the default, while None is 10.
/// </summary>
public enum FeatureEnum {
    Undefined, None = 10, City = 100, Road = 200, Bridge = 210, LavaBridge = 220, River = 300, LavaRiver = 400
}
