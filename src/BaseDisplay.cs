/*
 * Holds a UI element's left-side and mirrored right-side positions and switches between them.
 * SetLocalOffset derives both positions from the transform's starting position and then reapplies
 * the current flip. SetFlipped moves the element and sets the pivot's x to the edge it is anchored
 * from. Until SetLocalOffset is called, both positions are zero.
 */
using UnityEngine;

public abstract class BaseDisplay : SafeBehaviour
{
    protected bool _flipped = false;

    protected Vector2 _basePosition;
    protected Vector2 _leftPosition;
    protected Vector2 _rightPosition;

    protected override void Initialize()
    {
        base.Initialize();

        _basePosition = transform.localPosition;
    }

    public void SetLocalOffset(Vector2 localOffset)
    {
        EnsureInitialized();

        _leftPosition = _basePosition + localOffset;
        // The right position mirrors x around 0, for example left (30, 5) gives right (−30, 5).
        _rightPosition = new Vector2(-_leftPosition.x, _leftPosition.y);
        SetFlipped(_flipped);
    }

    public virtual void SetFlipped(bool flipped)
    {
        EnsureInitialized();

        _flipped = flipped;
        transform.localPosition = flipped ? _rightPosition : _leftPosition;
        // Pivot x is 0 when unflipped and 1 when flipped, so the rect extends away from the side
        // it is placed on and its y pivot is kept.
        _rectTransform.pivot = new Vector2(flipped ? 1 : 0, _rectTransform.pivot.y);
    }

    public virtual float GetEdgeMarginX()
    {
        return 10f;
    }

    public virtual Vector2 GetSize()
    {
        return _rectTransform.sizeDelta;
    }
}
