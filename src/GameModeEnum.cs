//used by VictoryUtils to identify a scoring table
public enum GameModeEnum {
    /// <summary>
    /// Unknown is the default, with no scoring table.
    /// </summary>
    Unknown,
    Conquest,
}
