/*
 * An occluder whose bounds are the global bounds of its own 2D collider. It is registered with
 * StructureManager only while enabled. Inspector flags choose whether it hides structure edges and
 * weak points.
 */
using UnityEngine;

public class SimpleOccluder : SafeBehaviour, IOccluder
{

    public bool occludeEdges = true;
    public bool occludeWeakPoints = true;
    private Collider2D _collider;
    private StructureManager _structureManager;

    protected override void Initialize() {
        base.Initialize();
        _structureManager = Managers.Structure;
        _collider = GetComponent<Collider2D>();
    }

    private void OnEnable() {
        // Registration follows enable state, so disabled occluders drop out of occlusion.
        _structureManager.RegisterOccluder(this);
    }

    private void OnDisable() {
        _structureManager.UnregisterOccluder(this);
    }

    public Bounds GetRawOccluderBounds() {
        return _collider.GetGlobalBounds();
    }

    public bool ShouldOccludeEdges() {
        return occludeEdges;
    }

    public bool ShouldOccludeWeakPoints() {
        return occludeWeakPoints;
    }

    public bool IsInFrontOf(GameObject other) {
        return gameObject.IsInFrontOf(other);
    }
}
