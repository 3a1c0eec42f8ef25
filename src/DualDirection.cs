/// <summary>
/// Two-axis direction classes: horizontal, vertical, or one of four diagonals.
/// </summary>
public enum DualDirection{
    Undetermined, Horizontal, Vertical, DownLeft, UpLeft, DownRight, UpRight
}
