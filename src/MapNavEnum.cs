/// <summary>
/// Default is 0, so unset fields read as Default.
/// </summary>
public enum MapNavEnum {
    Default,
    EasyTerrain,
    HardTerrain,
    Road,
    Water,
    Lava
}
