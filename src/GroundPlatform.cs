using UnityEngine;

/// <summary>
/// Platform that can be settled on from above, but cannot be passed through from bellow.
/// </summary>
public class GroundPlatform : BoundedSpawnable, IPlatform
{
    private const float RaycastDistance = 5f;

    #region Cached components
    // What references do we need for this component?
    private Collider2D _collider;

    // Cached layers
    private LayerMask _terrainMask;
    #endregion

    private float _top;

    // Store raycast results for each update to avoid many new's
    private RaycastHit2D[] _raycastResults = new RaycastHit2D[1];

    protected override void Initialize()
    {
        base.Initialize();

        _collider = GetComponent<Collider2D>();
        _terrainMask = Managers.Layer.terrainLayerMask;
    }

    protected void Start()
    {
        // Local bounds, so _top is relative to the platform and not to its world position.
        Bounds collisionBounds = _collider.GetLocalBounds();
        _top = collisionBounds.max.y;
    }

    public PlatformType GetPlatformType()
    {
        return PlatformType.Terrain;
    }

    public override AttachableEnum GetAttachableType()
    {
        return AttachableEnum.Ground;
    }

    /// <summary>
    /// How to attach a projectile based on the interceptor's position, orientation and size.
    /// </summary>
    public override Vector2 GetAttachedOffset(AttachableBullet projectile)
    {
        // Raycast towards the bullet center to determine the attach offset
        Vector2 orientation = projectile.GetOrientation();

        // Starts half the ray length behind the bullet centre, so the ray crosses the centre and
        // can hit ground the bullet is already inside.
        Vector2 raycastStart = projectile.GetCenter() - orientation * RaycastDistance / 2f;

        Vector2 result;
        if (Physics2D.RaycastNonAlloc(raycastStart, orientation, _raycastResults, RaycastDistance, _terrainMask) > 0)
        {
            // Project the offset to the exit of the interceptor
            result = _raycastResults[0].point - projectile.GetBounds().extents.magnitude * orientation;

            // Add sink distance
            result += orientation * projectile.attachToGroundSinkDistance;
        }
        else
        {
            // No ground found!
            result = projectile.GetCenter();
        }

        // Returned relative to the platform centre, so the attachment follows the platform.
        return result - GetCenter();
    }
}
