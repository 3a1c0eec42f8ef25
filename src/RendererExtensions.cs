/*
 * Sets sorting layer and order on renderers and sorting groups, along with the GameObject-level
 * SetZ. It also adjusts alpha and applies colourisation to sprite renderers. Tint is done on the
 * renderer's own colour; every other colourisation type goes to the material through
 * MaterialExtensions.Colorize.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static class RendererExtensions
{
    public static void SetZ(this Renderer renderer, Renderer reference, int zOffset)
    {
        // Uses the reference's sorting layer with its order shifted by zOffset, so +1 draws just
        // above the reference.
        renderer.SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
    }

    public static void SetZ(this Renderer renderer, int sortingLayerID, int sortingOrder)
    {
        renderer.gameObject.SetZ(sortingLayerID, sortingOrder);
        renderer.sortingLayerID = sortingLayerID;
        renderer.sortingOrder = sortingOrder;
    }

    public static void SetZ(this SortingGroup sortingGroup, int sortingLayerID, int sortingOrder)
    {
        sortingGroup.gameObject.SetZ(sortingLayerID, sortingOrder);
        sortingGroup.sortingLayerID = sortingLayerID;
        sortingGroup.sortingOrder = sortingOrder;
    }

    public static void SetAlpha(this SpriteRenderer renderer, float alpha)
    {
        Color color = renderer.color;
        color.a = alpha;
        renderer.color = color;
    }

    /// <summary>
    /// Color is a struct, so this returns a changed copy and leaves the caller's value as it was.
    /// </summary>
    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
    
    public static void Colorize(this SpriteRenderer renderer, ColorizeType type, Color color, float strength)
    {
        if (type == ColorizeType.Tint)
        {
            // Tinting lerps from the current colour, so a tint of zero strength cannot undo an
            // earlier tint; this branch resets to white instead.
            if (strength == 0f)
            {
                // Zero strength restores the renderer to white, keeping its current alpha.
                Color cleared = Colors.White;
                cleared.a = renderer.color.a;
                renderer.color = cleared;
                return;
            }
            // Tints compound on any earlier non-white colour, which is why the warning is logged
            // while the tint is still applied.
            if (renderer.color != Colors.White)
            {
                Log.Warn($"Renderer {renderer.name} already has non-white color {renderer.color} when tinting it with color {color} at strength {strength}.");
            }
            // Alpha is lerped too. For example, white tinted toward opaque red at 0.5 gives (1,
            // 0.5, 0.5, 1).
            renderer.color = Color.Lerp(renderer.color, color, strength);
        }
        else
        {
            // Reading renderer.material gives this renderer its own material instance, so the
            // change does not reach other renderers.
            renderer.material.Colorize(type, color, strength);
        }
    }
}
