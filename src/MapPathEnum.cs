/// <summary>
/// Road is 0, the value an unset field has.
/// </summary>
public enum MapPathEnum {
    Road,
    River,
    LavaRiver
}
