/// <summary>
/// Only the world simulation test loops over it, as an int range from Egypt to Amazon.
/// </summary>
public enum WorldTierEnum {
    Egypt,
    Amazon
}
