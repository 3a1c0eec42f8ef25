/// <summary>
/// The declaration order is the cycling order of WarningColorSelectCommand; the value is stored as an int setting.
/// </summary>
public enum WarningColorEnum {
    White,
    Red,
    Orange,
    Yellow,
    Green,
    Blue
}
