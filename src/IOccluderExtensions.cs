/*
 * Expands an occluder's raw bounds by int.MaxValue along z, so intersection tests against them
 * don't depend on z position.
 */
using UnityEngine;

public static class IOccluderExtensions
{
    private static Vector3 DepthExpansion = new(0, 0, int.MaxValue);
    
    public static Bounds GetOccluderBounds(this IOccluder occluder) {
        Bounds bounds = occluder.GetRawOccluderBounds();
        bounds.Expand(DepthExpansion);
        return bounds;
    }
}
