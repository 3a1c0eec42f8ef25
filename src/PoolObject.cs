/*
 * Base for pooled components: PoolManager creates instances with Prefab pointing at the source
 * prefab, and each pop goes through EnsureReset(). The first reset initializes the object and
 * broadcasts OnPop(isNew: true) to the IPoppables under it; later resets broadcast OnPop(false) to
 * the same cached set. Remove() hands pooled instances back to PoolManager and merely deactivates
 * ones without a Prefab. Preloading fills this prefab's pool and cascades to child Preloadables.
 */
using UnityEngine;

public class PoolObject : Preloadable, IPoolObject, IComponent, IPoppable
{
	[HideInInspector]
	public IPoolObject Prefab { get; set; }
    public bool detachChildrenOnDestruct;

    private bool _isFacingRight = true;

    protected PoolManager _pool;

    private IPoppable[] _poppables;

    #region Preloads

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        pool.Preload(this, instances);

        var children = GetComponentsInChildren<Preloadable>(true);
        for (int i = 0; i < children.Length; i++)
        {
            // GetComponentsInChildren includes this component, which is skipped since its own pool
            // was just filled above.
            if (children[i] != this)
            {
                children[i].EnsurePreloaded(pool, instances);
            }
        }
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Initialize prior to first pop.
    /// </summary>
    public override void EnsureInitialized()
    {
        bool wasInitialized = _initialized;
        base.EnsureInitialized();

        // First-time initialization counts as a new pop.
        if (!wasInitialized)
        {
            OnRootPop(isNew: true);
        }
    }

    /// <summary>
    /// Reset the prefab to default state when popped.
    /// </summary>
    public void EnsureReset()
    {
        bool wasInitialized = _initialized;
        EnsureInitialized();

        // Already initialized objects get a reuse pop; first-time ones were popped as new inside
        // EnsureInitialized(), so one pop broadcast runs per call.
        if (wasInitialized)
        {
            OnRootPop(isNew: false);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        _pool = Managers.Pool;
    }

    #endregion

    #region Popping

    private void OnRootPop(bool isNew)
    {
        if (isNew)
        {
            // Poppables are gathered once, on the first pop, and the same array serves every later
            // pop.
            _poppables = GetComponentsInChildren<IPoppable>();
        }

        for (int i = 0; i < _poppables.Length; i++)
        {
            _poppables[i].OnPop(isNew);
        }
    }

    public virtual void OnPop(bool isNew)
    {
        ResetSorting();
    }
    #endregion

    #region Remove

    /// <summary>
    /// Removes from view. If it has a prefab, then it was popped from a pool.
    /// </summary>
    /// <param name="reason"></param>
    public virtual void Remove(RemoveReasonEnum reason)
    {
        if (detachChildrenOnDestruct)
        {
            transform.DetachChildren();
        }

        // A Prefab is set when PoolManager creates the instance; without one the object is just
        // hidden.
        if (Prefab != null)
        {
            _pool.PushToPool(this);
        }
        else
        {
            SetGameObjectActive(false);
        }
    }

    #endregion

    #region Components

    public virtual bool IsDestroyed()
    {
        return false;
    }

    public virtual bool IsMoving()
    {
        return false;
    }

    protected virtual bool ShouldFlip(bool facingRight, bool immediate)
    {
        return (IsFacingRight() != facingRight);
    }

    public virtual bool SetFacingRight(bool facingRight, bool immediate = false)
    {
        bool flip = ShouldFlip(facingRight, immediate);

        if (flip)
        {
            // The center is captured before flipping so it can be restored if the flip moved it.
            Vector2 flipCenter = GetCenter();
            _isFacingRight = facingRight;
            DirectionUtils.SetFacingRight(transform, facingRight);
            if (PreserveCenterDuringFlip())
            {
                SetCenter(flipCenter);
            }
        }

        // Returns whether a flip actually happened.
        return flip;
    }

    protected virtual bool PreserveCenterDuringFlip()
    {
        return true;
    }

    public virtual bool IsFacingRight()
    {
        return _isFacingRight;
    }

    #endregion
}
