using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Utility class for <see cref="BaseStructure"/>s that need to instantiate <see cref="WeakPoint"/> grids.
/// </summary>
public class WeakPointPopulator : Preloadable, IAttachable, IOccludable
{
    [Tooltip("Minimum space between two weak points.")]
    public Vector2 innerWeakPointSpacing = new Vector2(1.9f, 1.9f);

    [Tooltip("Minimum space between a weak point and the collider's edge.")]
    public Vector2 outerWeakPointPadding = new Vector2(0f, 0f);

    public WeakPoint weakPointPrefab;

    protected List<WeakPoint> _weakPoints = new List<WeakPoint>();

    private Collider2D _collider;
    private BaseStructure _structure;
    private ITarget _damageReceiver;
    private PoolManager _objectPool;
    private SpriteRenderer _parentRenderer;
    private Vector2 _centerOffset;

    /// <summary>
    /// Ensures all object pool objects used here are preloaded in advance.
    /// </summary>
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool);
        // Grids can be large, so 200 weak points are preloaded to avoid pool growth at runtime.
        weakPointPrefab.EnsurePreloaded(pool, GameConstants.ExtraLargePreloadAmount);
    }

    /// <summary>
    /// Gets manager and components references.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _structure = GetComponentInParent<BaseStructure>();
        _parentRenderer = GetComponentInParent<SpriteRenderer>();
        // The structure must be initialized before its debris material and occlusion registration
        // are used.
        _structure.EnsureInitialized();
        _collider = GetComponentInParent<Collider2D>();
        // The search starts at the parent so it finds the structure's target rather than anything
        // on this object.
        _damageReceiver = transform.parent.GetComponentInParent<ITarget>();
        _objectPool = Managers.Pool;
        // Weak points placed by hand under this object are kept, and generated ones are added
        // after them.
        _weakPoints.AddRange(GetComponentsInChildren<WeakPoint>());

        GenerateWeakPoints();
        _structure.RegisterOccludable(this);
    }

    /// <summary>
    /// Populates the barrier's collider with weak points.
    /// </summary>
    private void GenerateWeakPoints()
    {
        // Gather collider dimensions accordingly to the padding.
        Bounds dimensions = _collider.bounds;
        dimensions.size -= new Vector3(outerWeakPointPadding.x * 2f, outerWeakPointPadding.y, 0f);
        dimensions.center += Vector3.down * outerWeakPointPadding.y / 2f;

        // Calculate quantity of weak points on each axis.
        float xSpacing = innerWeakPointSpacing.x;
        float ySpacing = innerWeakPointSpacing.y;
        // The count on each axis is truncated, and then the spacing is stretched so the grid fills
        // the area exactly. A width of 10 with spacing 1.9 gives 5 points 2.0 apart, the first 1.0
        // from the left edge.
        int quantityX = (int)(dimensions.size.x / xSpacing);
        int quantityY = (int)(dimensions.size.y / ySpacing);
        xSpacing = dimensions.size.x / quantityX;
        ySpacing = dimensions.size.y / quantityY;

        // Spawn weak points.
        float xWeakPoint, yWeakPoint;
        WeakPoint weakPoint = null;
        for (int i = 0; i < quantityX; i++)
        {
            xWeakPoint = dimensions.min.x + xSpacing / 2f + i * xSpacing;
            for (int j = 0; j < quantityY; j++)
            {
                yWeakPoint = dimensions.min.y + ySpacing / 2f + j * ySpacing;

                weakPoint = _objectPool.PopFromPool(weakPointPrefab, transform);
                weakPoint.SetDamageReceiver(_damageReceiver);
                weakPoint.SetZ(_parentRenderer, 0);
                weakPoint.SetPosition(new Vector2(xWeakPoint, yWeakPoint));
                weakPoint.SetDebrisMaterial(_structure.GetDebrisMaterial());
                weakPoint.ClampPosition();
                _weakPoints.Add(weakPoint);
            }
        }

        // This is null when the grid produced no cells. Only then is the receiver's health left
        // unchanged.
        if (weakPoint != null)
        {
            // The total is taken from the last spawned weak point's health, applied to every weak
            // point in the list.
            float health = weakPoint.GetHealth() * _weakPoints.Count;
            health *= weakPoint.healthContributionFactor;
            _damageReceiver.AddMaxHealth((int)health);
        }
    }

    /// <summary>
    /// Called when the occlusion procedure starts.
    /// </summary>
    public void OcclusionStart()
    {
        for (int i = 0; i < _weakPoints.Count; i++)
        {
            _weakPoints[i].OcclusionStart();
        }
    }

    /// <summary>
    /// Called to add occluders after the occlusion procedure starts.
    /// </summary>
    public void AddOccluder(IOccluder occluder)
    {
        if (occluder.ShouldOccludeWeakPoints())
        {
            for (int i = 0; i < _weakPoints.Count; i++)
            {
                _weakPoints[i].AddOccluder(occluder);
            }
        }
    }

    /// <summary>
    /// Called when the occlusion procedure ends.
    /// </summary>
    public void OcclusionEnd()
    {
        int visibleCount = 0;
        Vector3 offset = Vector2.zero;
        for (int i = 0; i < _weakPoints.Count; i++)
        {
            _weakPoints[i].OcclusionEnd();

            if (!_weakPoints[i].IsOccluded())
            {
                offset += _weakPoints[i].transform.position;
                visibleCount++;
            }
        }

        if (visibleCount > 0)
        {
            _centerOffset = offset / visibleCount - transform.position;
        }
    }

    /// <summary>
    /// Returns the center offset of the attachable.
    /// </summary>
    public override Vector2 GetCenterOffset()
    {
        return _centerOffset;
    }

    /// <summary>
    /// Returns the collider bounds.
    /// </summary>
    public Bounds GetBounds()
    {
        return _collider.bounds;
    }

    /// <summary>
    /// Applies sorting layer and order.
    /// </summary>
    public override void SetZ(Renderer reference, int zOffset)
    {
        base.SetZ(reference, zOffset);
        for (int i = 0; i < _weakPoints.Count; i++)
        {
            _weakPoints[i].SetZ(reference, zOffset);
        }
    }

    /// <summary>
    /// Returns the populator's active state.
    /// </summary>
    public override bool IsActive()
    {
        return base.IsActive() && _structure.IsActive();
    }

    /// <summary>
    /// Returns true if the attachable is facing right.
    /// </summary>
    public bool IsFacingRight()
    {
        return _structure.IsFacingRight();
    }

    /// <summary>
    /// Gets what kind of actor this is.
    /// </summary>
    public override AttachableEnum GetAttachableType()
    {
        return AttachableEnum.Structure;
    }
}
