public enum ModuleSlotType {
    None,
    Normal,
    CantSwap,
    CantReplace,
    Passive,
    Primary,
    Secondary,
    Core,
    Calsatia,
    Universal
}
