/*
 * Moves, mirrors and fits RectTransform anchors. SetAnchors is the shared path: FlipAnchors passes
 * the current anchors back through it with mirroring on. Fitting then zeroes size and offsets so
 * the rect fills the anchor area.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// The anchors are moved so their midpoint lands on the given point and their spread is kept.
    /// For example, min (0.2, 0.2) and max (0.4, 0.6) centred on (0.5, 0.5) become (0.4, 0.3) and
    /// (0.6, 0.7).
    /// </summary>
    public static void SetAnchor(this RectTransform rectTransform, Vector2 anchor)
    {
        Vector2 currentMin = rectTransform.anchorMin;
        Vector2 currentMax = rectTransform.anchorMax;
        Vector2 middle = (currentMin + currentMax) / 2f;
        rectTransform.anchorMin = currentMin - middle + anchor;
        rectTransform.anchorMax = currentMax - middle + anchor;
    }

    public static void SetAnchors(this RectTransform rectTransform, Vector2 anchorMin, Vector2 anchorMax, bool fitToAnchors, bool flipAnchors = false)
    {
        // Mirrors x across 0.5 and swaps min and max so min stays below max. For example, x range
        // 0.1–0.3 becomes 0.7–0.9.
        if (flipAnchors)
        {
            float min = 1f - anchorMin.x;
            anchorMin.x = 1f - anchorMax.x;
            anchorMax.x = min;
        }

        rectTransform.anchorMin = anchorMin;
        rectTransform.anchorMax = anchorMax;
        if (fitToAnchors)
        {
            rectTransform.FitToAnchors();
        }
    }

    public static void FlipAnchors(this RectTransform rectTransform, bool fitToAnchors = true)
    {
        rectTransform.SetAnchors(rectTransform.anchorMin, rectTransform.anchorMax, fitToAnchors, true);
    }

    /// <summary>
    /// With zero size and offsets, the rect's corners sit exactly on its anchors.
    /// </summary>
    public static void FitToAnchors(this RectTransform rectTransform)
    {
        rectTransform.sizeDelta = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;
    }
}
