using UnityEngine;

/// <summary>
/// Color arithmetic.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// Paints the color over this one by its alpha: an opaque color replaces it, a transparent one
    /// leaves it as it is.
    /// </summary>
    public static Color Blend(this Color baseColor, Color color)
    {
        float alpha = color.a + baseColor.a * (1f - color.a);
        if (alpha <= 0f)
        {
            return new Color(0f, 0f, 0f, 0f);
        }
        float baseWeight = baseColor.a * (1f - color.a);
        return new Color(
            (color.r * color.a + baseColor.r * baseWeight) / alpha,
            (color.g * color.a + baseColor.g * baseWeight) / alpha,
            (color.b * color.a + baseColor.b * baseWeight) / alpha,
            alpha);
    }
}
