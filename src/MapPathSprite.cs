/*
 * Pooled sprite for one path tile that chooses its art from the tile's pair of connected sides.
 * The background renderer gets a straight or corner sprite. An optional overlay renderer gets
 * straight pieces only and is cleared on corners. Visibility and sort order are applied to both
 * renderers alike.
 */
using UnityEngine;

public class MapPathSprite : PoolObject
{
    public MapPathEnum pathType;
    [Header("Background")]
    public Sprite horizontalSprite;
    public Sprite verticalSprite;
    [Header("Overlay")]
    public Sprite overlayHorizontalSprite;
    public Sprite overlayVerticalSprite;
    [Header("Diagonals")]
    public Sprite upRightSprite;
    public Sprite downRightSprite, upLeftSprite, downLeftSprite;

    [Header("Components")]
    public SpriteRenderer overlayRenderer;
    
    public void SetDirection (DualDirection directions) {
        Sprite bgSprite = null;
        // A DualDirection value not listed here leaves bgSprite null, so the background shows
        // nothing.
        switch (directions) {
            case DualDirection.Horizontal:
                bgSprite = horizontalSprite;
                break;
            case DualDirection.Vertical:
                bgSprite = verticalSprite;
                break;
            case DualDirection.DownLeft:
                bgSprite = downLeftSprite;
                break;
            case DualDirection.UpLeft:
                bgSprite = upLeftSprite;
                break;
            case DualDirection.DownRight:
                bgSprite = downRightSprite;
                break;
            case DualDirection.UpRight:
                bgSprite = upRightSprite;
                break;
        }
        this._renderer.sprite = bgSprite;

        if (overlayRenderer != null) {
            // Corners have no overlay art, so any value other than the two straight ones clears
            // the overlay sprite.
            switch (directions) {
                case DualDirection.Horizontal:
                    overlayRenderer.sprite = overlayHorizontalSprite;
                    break;
                case DualDirection.Vertical:
                    overlayRenderer.sprite = overlayVerticalSprite;
                    break;
                default:
                    overlayRenderer.sprite = null;
                    break;
            }
        }
    }

    public virtual void SetVisibility (MapVisibilityEnum visibility) {
        EnsureInitialized();
        _renderer.SetRendererVisibility(visibility);
        if (overlayRenderer != null) {
            overlayRenderer.SetRendererVisibility(visibility);
        }
    }
    
	public void UpdateZ (int positionY) {
        EnsureInitialized();
		// The sort order is the negated row, so a tile at y=5 (order -5) draws behind one at y=3
		// (order -3); both renderers get the same value.
		_renderer.sortingOrder = -positionY;
		if (overlayRenderer != null) {
			overlayRenderer.sortingOrder = -positionY;
		}
    }
}
