public enum PlatformType {
    Standard,
    Terrain,
    Bridge,
    DropDown,
    DropDownNonShadowable,
    StructureTop_Standard,
    StructureTop_ReceiveShadows
}
