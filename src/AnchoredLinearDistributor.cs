/*
 * Places each element at the fraction yAnchor of the bounds' height, plus noise: 0.5 gives the
 * vertical middle.
 */
using UnityEngine;

public class AnchoredLinearDistributor : LinearDistributor
{
    [Tooltip("Anchor to position the elements vertically, within the given bounds.")]
    public float yAnchor = 0.5f;

    protected override float GetNextY(Spawnable spawnable, float x)
    {
        return Mathf.Lerp(_bounds.min.y, _bounds.max.y, yAnchor) + RandomUtils.Noise(noise.y);
    }
}
