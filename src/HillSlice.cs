/*
 * Sizes one pooled hill slice. SetSize stretches both sprite renderers to the given size and moves
 * the first path of every child polygon collider out by half the width. SetSortingOrder gives both
 * renderers the same sorting order.
 */
using UnityEngine;

/// <summary>
/// Single slice of a hill.
/// </summary>
public class HillSlice : PoolObject
{
    #region Configurable in editor
    public SpriteRenderer sprite;
    public SpriteRenderer undergroundSprite;
    public Vector2 baseVertexOffset;
    #endregion

    private PolygonCollider2D[] _polyColliders;

    protected override void Initialize()
    {
        base.Initialize();

        _polyColliders = GetComponentsInChildren<PolygonCollider2D>();
    }

    public void SetSize(Vector2 size)
    {
        // The collider list is filled in Initialize, so it has to exist before a freshly popped
        // slice is resized.
        EnsureInitialized();

        sprite.size = size;
        undergroundSprite.size = size;

        // For example, a width of 6 and a zero baseVertexOffset give an offset of (3, 0).
        Vector2 offset = baseVertexOffset + Vector2.right * size.x / 2;
        for (int i = 0; i < _polyColliders.Length; i++)
        {
            ResizeCollider(_polyColliders[i], offset);
        }
    }

    private void ResizeCollider(PolygonCollider2D polyCollider, Vector2 offset)
    {
        Vector2[] path = polyCollider.GetPath(0);
        for (int i = 0; i < path.Length; i++)
        {
            // Vertices with negative local x get the offset through FlipIfNeeded, so each side of
            // the path is adjusted on its own.
            path[i] += offset.FlipIfNeeded(path[i].x < 0);
        }
        polyCollider.SetPath(0, path);
    }

    public void SetSortingOrder(int sortingOrder)
    {
        sprite.SetZ(sprite.sortingLayerID, sortingOrder);
        undergroundSprite.SetZ(undergroundSprite.sortingLayerID, sortingOrder);
    }
}
