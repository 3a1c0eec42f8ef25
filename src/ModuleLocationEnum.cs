/// <summary>
/// The Player_ locations come first, and Storage onwards are places outside the player.
/// </summary>
public enum ModuleLocationEnum {
    Player_Primary,
    Player_Secondary,
    Player_LeftActive,
    Player_RightActive,
    Player_Passive,
    Storage,
    Shop,
    Sell,
    Cursor,
    Codex,
    Unlocks
}
