/*
 * Fills the area of a sibling distributor with pooled hills in terrain spawn order. It stops when
 * the optional limiter is satisfied or when a hill can't be placed, then assigns sorting orders by
 * Y. Outside action scenes, Initialize marks it done and Spawn does nothing.
 */
using System.Collections.Generic;

public class HillSpawner : BaseSpawner {
    protected List<Hill> _hills = new List<Hill>();
    public Hill hillPrefab;
    BaseSceneManager _sceneManager;
    PoolManager _pool;
    protected IDistributor _distributor;
    ISpawnLimiter _limiter;
    protected bool _isDone;

    protected override void Initialize() {
        base.Initialize();
        _sceneManager = Managers.Scene;
        if (!_sceneManager.IsActionScene()) {
            _isDone = true;
            return;
        }

        _pool = Managers.Pool;
        _distributor = GetComponent<IDistributor>();
        _limiter = GetComponent<ISpawnLimiter>(false);
    }

    public override void Spawn() {
        EnsureInitialized();
        if (!_isDone) {
            PlaceItems();
            UpdateZs();
        }
    }

    protected virtual void PlaceItems() {
        _distributor.InitializeBounds();
        if (_limiter != null) {
            _isDone = _limiter.IsDone();
        }
        // Without a limiter, the loop ends only when placement throws CannotPlaceException.
        while (!_isDone) {
            CreateAndPlaceItem();
        }
    }

    protected void CreateAndPlaceItem() {
        Hill item = _pool.PopFromPool<Hill>(hillPrefab, transform);
        try {
            item.SetPosition(_distributor.GetNextPosition(item));
            item.Spawn(SpawnCauseEnum.Spawnable_Spawner);
        } catch (CannotPlaceException) {
            item.Remove(RemoveReasonEnum.CannotPlace);
            item = null;
        }
        if (item == null) {
            _isDone = true;
            return;
        }
        _hills.Add(item);
        if (_limiter != null) {
            _limiter.AddElement();
            _isDone = _limiter.IsDone();
        }
    }

    public void UpdateZs() {
        // Sorting is ascending by Y, so the lowest hill gets sorting order 0 and each higher hill
        // gets one more.
        _hills.Sort(Spawnable.YComparer);
        for (int i = 0; i < _hills.Count; i++) {
            _hills[i].SetSortingOrder(i);
        }
    }

    public override SpawnOrderEnum GetSpawnOrder() {
        return SpawnOrderEnum.Terrain;
    }
}
