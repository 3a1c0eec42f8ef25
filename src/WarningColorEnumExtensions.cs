using UnityEngine;

/// <summary>
/// The colors players can pick for attack warnings and enemy bullet outlines.
/// </summary>
public static class WarningColorEnumExtensions
{
    /// <summary>
    /// Red is also what GetColor and GetColorName fall back to for a value they do not list.
    /// </summary>
    public const WarningColorEnum DefaultWarningColor = WarningColorEnum.Red;

    public static Color GetColor(this WarningColorEnum color)
    {
        switch (color)
        {
            case WarningColorEnum.White:
                return Colors.White;
            case WarningColorEnum.Orange:
                return Colors.LightOrange;
            case WarningColorEnum.Yellow:
                return Colors.Yellow;
            case WarningColorEnum.Green:
                return Colors.LightGreen;
            case WarningColorEnum.Blue:
                return Colors.LightBlue;
            // Red, and any out-of-range value such as a bad stored int, shows as light red.
            default:
                return Colors.LightRed;
        }
    }

    /// <summary>
    /// The localized name of the color.
    /// </summary>
    public static string GetColorName(this WarningColorEnum color)
    {
        switch (color)
        {
            case WarningColorEnum.White:
                return MenuStrings.White;
            case WarningColorEnum.Orange:
                return MenuStrings.Orange;
            case WarningColorEnum.Yellow:
                return MenuStrings.Yellow;
            case WarningColorEnum.Green:
                return MenuStrings.Green;
            case WarningColorEnum.Blue:
                return MenuStrings.Blue;
            // Red and out-of-range values share the Red name, which matches GetColor.
            default:
                return MenuStrings.Red;
        }
    }
}
