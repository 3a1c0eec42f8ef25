using UnityEngine;

/// <summary>
/// A structure that can hide edges and weak points behind it.
/// </summary>
public interface IOccluder {
    Bounds GetRawOccluderBounds();
    bool IsInFrontOf(GameObject other);
    bool ShouldOccludeEdges();
    bool ShouldOccludeWeakPoints();
}
