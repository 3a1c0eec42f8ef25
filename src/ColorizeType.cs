/// <summary>
/// Colorize modes: none, tint, replace, or overlay.
/// </summary>
public enum ColorizeType{
    None, Tint, Replace, Overlay
}
