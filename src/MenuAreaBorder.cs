/*
 * A pooled titled frame drawn around a MenuArea. Its corners come from the menu's option anchors
 * at the area's outer edges plus the area's row adjustments. Fixed anchor padding is then added,
 * and the rect is fitted to the resulting anchors.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAreaBorder : PoolObject
{
    private static readonly Vector2 MinAnchorPadding = new Vector2(-1f, -2.0f) / 100;
    private static readonly Vector2 MaxAnchorPadding = new Vector2(1f, 3.0f) / 100;

    public Text text;

    public void Initialize(MultiPlayerMenu menu, MenuArea area, string title)
    {
        text.text = title;

        gameObject.ResetScale();

        // These corners lie one cell past the area, at (0, size.y) and (size.x, 0), so the frame
        // encloses whole cells.
        Vector2i topLeft = new Vector2i(0, area.size.y);
        Vector2i bottomRight = new Vector2i(area.size.x, 0);

        Vector2 minAnchor = menu.GetOptionAnchor(topLeft + area.position) + area.GetLocalCoordsAnchorOffset(topLeft);
        // The -1 excentricity pulls the right corner's horizontal spread back by one step, to
        // match the last column's spread at x = size.x-1.
        Vector2 maxAnchor = menu.GetOptionAnchor(bottomRight + area.position) + area.GetLocalCoordsAnchorOffset(bottomRight, -1.0f);

        minAnchor += MinAnchorPadding;
        maxAnchor += MaxAnchorPadding;

        _rectTransform.anchorMin = minAnchor;
        _rectTransform.anchorMax = maxAnchor;
        _rectTransform.FitToAnchors();
    }
}
