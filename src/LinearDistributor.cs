using UnityEngine;

/// <summary>
/// Places the elements side by side from the left edge of the bounds to the right, at the bottom of the
/// bounds. An element that no longer fits before the right edge cannot be placed.
/// </summary>
public class LinearDistributor : BaseDistributor
{
    [Tooltip("Horizontal gap between one element and the next.")]
    public float spacing;
    [Tooltip("Maximum random variation: x widens the gap before each element, y moves it up or down.")]
    public Vector2 noise;

    private float _nextX;

    public override void SetBounds(Bounds bounds)
    {
        base.SetBounds(bounds);
        ResetDistributor();
    }

    public override void ResetDistributor()
    {
        _nextX = _bounds.min.x;
    }

    public override Vector2 GetNextPosition(Spawnable spawnable)
    {
        // The element's bounds relative to its position, so its left edge lands on the next free x.
        Bounds spawnableBounds = spawnable.GetBounds();
        float position = spawnable.GetPosition().x;
        float leftExtent = position - spawnableBounds.min.x;
        float rightExtent = spawnableBounds.max.x - position;

        float x = _nextX + leftExtent + Mathf.Abs(RandomUtils.Noise(noise.x));
        if (x + rightExtent > _bounds.max.x)
        {
            throw new CannotPlaceException(spawnable.name + " does not fit in the remaining width of " + name);
        }
        _nextX = x + rightExtent + spacing;

        return new Vector2(x, GetNextY(spawnable, x));
    }

    protected virtual float GetNextY(Spawnable spawnable, float x)
    {
        return _bounds.min.y + RandomUtils.Noise(noise.y);
    }
}
