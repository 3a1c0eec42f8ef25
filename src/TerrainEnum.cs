public enum TerrainEnum {
    /// <summary>
    /// IsLand rejects Undefined and None, but GetNavigationType still gives them Default.
    /// </summary>
    Undefined,
    None,
    Desert,
    Beach,
    Water,
    Lava
}
