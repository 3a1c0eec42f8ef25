/*
 * Keeps a structure's sprite size and box collider size and offset together, so they can be read,
 * worked out from a renderer size, and applied as one set.
 */
using UnityEngine;

public class StructureDimensions {
    
    public Vector2 rendererSize;
    public Vector2 colliderSize;
    public Vector2 colliderOffset;

    private SpriteRenderer _renderer;
    private BoxCollider2D _collider;
    private Vector2 _colliderPadding;
    
    public StructureDimensions(SpriteRenderer renderer, BoxCollider2D collider, Vector2 colliderPadding) {
        _renderer = renderer;
        _collider = collider;
        _colliderPadding = colliderPadding;
    }

    public void InitFromStructure() {
        rendererSize = _renderer.size;
        colliderSize = _collider.GetSize();
        colliderOffset = _collider.offset;
    }

    /// <summary>
    /// Example: a bottom-centre pivot gives pivotRatio (0.5,0) and centerOffset (0,0.5). With
    /// renderer 4x6 and padding 0x1, the collider is 4x5 with offset (0,3)-(0,0.5)=(0,2.5), centred
    /// on the padded sprite.
    /// </summary>
    public void InitFromRendererSize(Vector2 size) {
        rendererSize = size;

        colliderSize = rendererSize - _colliderPadding;

        Vector2 pivotRatio = _renderer.sprite.pivot / _renderer.sprite.rect.size;
        Vector2 centerOffset = Vector2.one * 0.5f - pivotRatio;

        colliderOffset = rendererSize * centerOffset;
        colliderOffset -= _colliderPadding * centerOffset;
    }

    public void ApplyToStructure() {
        _renderer.size = rendererSize;

        _collider.offset = colliderOffset;
        _collider.size = colliderSize;
    }

    /// <summary>
    /// The bounds the collider would have at the given position, without touching the components.
    /// </summary>
    public Bounds GetBounds(Vector2 position) {
        return new Bounds(position + colliderOffset, colliderSize);
    }
}
