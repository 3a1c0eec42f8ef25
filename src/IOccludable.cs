using UnityEngine;

/// <summary>
/// Part of a structure that other structures can hide; it follows its structure's depth.
/// </summary>
public interface IOccludable {
    void OcclusionStart();
    void AddOccluder(IOccluder occluder);
    void OcclusionEnd();
    void SetZ(Renderer reference, int zOffset);
}
