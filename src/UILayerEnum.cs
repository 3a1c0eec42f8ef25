public enum UILayerEnum {
    GameUI,
    ActionUI,
    PlayerUI,
    PickupTravelers,
    FreeModuleUI,
    CalsatiaSelectMenu,
    Menu,
    Tutorial,
    Cutscene,
    EndingCredits,
    SystemUI,
    Debug
}
