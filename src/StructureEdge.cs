/*
 * One side edge collider of a structure, reshaped on each occlusion pass. OcclusionStart resets it
 * to the structure's full edge bounds, each AddOccluder call raises its bottom above an
 * overlapping occluder, and OcclusionEnd applies the result. The calls must run in that order.
 */
using UnityEngine;

public class StructureEdge : PoolObject, IBounded, IOccludable
{
    private const float EdgeWidth = 0.1f;
    [Tooltip("Is this the right edge? (otherwise, it's the left).")]
    public bool right;
    
    private BaseStructure _structure;
    private BoxCollider2D _collider;
    private Bounds _occludedEdgeBounds;

    protected override void Initialize() {
        base.Initialize();
        _collider = GetComponent<BoxCollider2D>();
    }

    public void SetStructure(BaseStructure structure) {
        _structure = structure;
    }

    /// <summary>
    /// Draws the collider's diagonal every frame as a debug line.
    /// </summary>
    private void Update() {
        Debug.DrawLine(_collider.bounds.min, _collider.bounds.max);
    }

    public void OcclusionStart() {
        _occludedEdgeBounds = _structure.GetEdgeBounds(EdgeWidth, right);
    }

    public void AddOccluder(IOccluder occluder) {
        // Occlusion is handled in terms of Y position and height only. 
        // So, the structure edges rise or shrink to meet the vertical bounds of the occluders.
        if (!occluder.ShouldOccludeEdges()) {
            return;
        }
        
        Bounds occluderBounds = occluder.GetOccluderBounds();
        if (occluderBounds.Intersects(_occludedEdgeBounds)) {
            // Intersects guarantees the occluder top is at or above the current bottom, so the
            // bottom only ever rises.
            _occludedEdgeBounds.min = new Vector3(_occludedEdgeBounds.min.x, occluderBounds.max.y, 0);
        }
    }

    public void OcclusionEnd() {
        // Enable/disable self.
        bool shouldOcclude = _occludedEdgeBounds.size.y >= EdgeWidth;
        if (_collider.enabled != shouldOcclude) {
            _collider.enabled = shouldOcclude;
        }

        // Update collider bounds.
        if (_collider.enabled && !_collider.bounds.NearlySame(_occludedEdgeBounds)) {
            // The bounds centre is in world space, while the collider offset is local to this
            // transform.
            _collider.offset = transform.InverseTransformPoint(_occludedEdgeBounds.center);
            _collider.size = _occludedEdgeBounds.size;
        }
    }

    public override Vector2 GetCenterOffset() {
        return _collider.GetCenterOffset();
    }

    public Bounds GetBounds() {
        return _collider.bounds;
    }
}
