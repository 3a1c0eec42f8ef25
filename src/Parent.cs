/// <summary>
/// Pops a child from the pool each time it is enabled and links it to itself with moveParams; on
/// disable it removes the child with a dependency reason unless the child is already inactive or
/// the scene is closing. Preloading also preloads the child prefab with the same instance count.
/// Motion and destruction queries go to a Spawnable found through GetComponentInParent, returning
/// false and logging an error when none was found.
/// </summary>
public class Parent : Preloadable {
    public Child childPrefab;
    public MoveParams moveParams;
    private Spawnable _spawnable;
    private Child _child;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool);
        childPrefab.EnsurePreloaded(pool, instances);
    }

    protected override void Initialize() {
        base.Initialize();
        _spawnable = GetComponentInParent<Spawnable>(false, true);
    }

    protected virtual void OnEnable() {
        _child = Managers.Pool.PopFromPool(childPrefab);
        _child.SetParent(this, moveParams);
    }

    private void OnDisable() {
        if (_child.IsActive() && !GameFlowManager.IsSceneClosing()) {
           _child.Remove(RemoveReasonEnum.Dependency);
        }
        _child = null;
    }

    public bool IsMoving() {
        bool result = false;
        if (_spawnable == null) {
            Log.Err("IsMoving called on a non-spawnable parent.");
        } else {
            result = _spawnable.IsMoving();
        }

        return result;
    }

    public bool IsDestroyed() {
        bool result = false;
        if (_spawnable == null) {
            Log.Err("IsDestroyed called on a non-spawnable parent.");
        } else {
            result = _spawnable.IsDestroyed();
        }

        return result;
    }

    public Child GetChild() {
        return _child;
    }
}
