/*
 * Places pooled spawnables inside a sibling distributor's area until a limiter says stop or
 * placement fails, then sets their sorting layer and order. Initialize collects the distributor,
 * the optional limiter and the parent rendering components. It also copies both prefab arrays into
 * lists sorted by SizeComparer, dropping nulls and preloading each prefab. CreateAndPlaceItem
 * takes prefabs from the mandatory list first and only then from the regular list, letting the
 * distributor choose each one. UpdateZs takes the layer and order from a parent sorting group, a
 * parent sprite renderer or the first item's renderer, in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Simple implemntation of a spawner that places items randomly given a distributor and a limiter.
/// </summary>
public class SimpleSpawner : BaseSpawner {
    public SpawnOrderEnum spawnOrder = SpawnOrderEnum.Default;
    public Spawnable[] mandatorySpawnablePrefabs;
    public Spawnable[] spawnablePrefabs;
    public bool isBackground;
    public int itemZOffset;
    public bool propagateLayer = true;
    public bool sortSpritesByY;
    /// <summary>
    /// When set and the scene is not an action scene, Initialize marks the spawner done and returns
    /// before any other field is filled.
    /// </summary>
    public bool actionScenesOnly;

    protected List<Spawnable> _items = new List<Spawnable>();
    List<Spawnable> _sortedPrefabs = new List<Spawnable>();
    /// <summary>
    /// Each mandatory entry is removed once chosen, so every entry in the array is used at most
    /// once.
    /// </summary>
    List<Spawnable> _sortedMandatoryPrefabs = new List<Spawnable>();
    BaseSceneManager _sceneManager;
    PoolManager _pool;
    BaseActor _parentActor;
    protected IDistributor _distributor;
    ISpawnLimiter _limiter;
    SortingGroup _parentSortingGroup;
    SpriteRenderer _parentSpriteRenderer;
    protected bool _isDone;

    protected override void Initialize() {
        base.Initialize();
        _sceneManager = Managers.Scene;
        if (actionScenesOnly && !_sceneManager.IsActionScene()) {
            _isDone = true;
            return;
        }

        _pool = Managers.Pool;
        _parentActor = GetComponentInParent<BaseActor>(false, true);
        _distributor = GetComponent<IDistributor>();
        _limiter = GetComponent<ISpawnLimiter>(false);
        _parentSortingGroup = GetComponentInParent<SortingGroup>(false, false);
        _parentSpriteRenderer = GetComponentInParent<SpriteRenderer>(false, false);

        SortPrefabs(_sortedMandatoryPrefabs, mandatorySpawnablePrefabs);
        SortPrefabs(_sortedPrefabs, spawnablePrefabs);
    }

    public override void Spawn() {
        EnsureInitialized();
        if (!_isDone) {
            PlaceItems();
            if (_parentActor != null) {
                _parentActor.RefreshSpriteRenderers();
            }
            UpdateZs();
        }
    }

    void SortPrefabs(List<Spawnable> list, Spawnable[] spawnables) {
        list.Clear();
        for (int i = 0; i < spawnables.Length; i++) {
            if (spawnables[i] == null) {
                Log.Err("null spawnable in spawner " + name);
            } else {
                list.Add(spawnables[i]);
            }
        }
        // SizeComparer puts larger bounds areas first.
        list.Sort(Spawnable.SizeComparer);
        for (int i = 0; i < list.Count; i++) {
            list[i].EnsurePreloaded(_pool);
        }
    }

    protected virtual void PlaceItems() {
        _distributor.InitializeBounds();
        if (_limiter != null) {
            _isDone = _limiter.IsDone();
        }
        // Without a limiter, the loop ends only when no spawnable is selected or placement throws.
        while (!_isDone) {
            CreateAndPlaceItem();
        }
    }

    protected void CreateAndPlaceItem() {
        Spawnable item = null;
        Spawnable selectedSpawnable = SelectSpawnable();
        if (selectedSpawnable != null) {
            item = _pool.PopFromPool<Spawnable>(selectedSpawnable, transform);
            try {
                item.SetPosition(_distributor.GetNextPosition(item));
                item.Spawn(SpawnCauseEnum.Spawnable_Spawner);
            } catch (CannotPlaceException) {
                item.Remove(RemoveReasonEnum.CannotPlace);
                item = null;
            }
        } 
        // Both a null selection and a CannotPlace failure end spawning for this spawner.
        if (item == null) {
            _isDone = true;
            return;
        }
        if (isBackground) {
            // The horizon offset is added after the distributor has chosen the position, so the
            // distributor never sees it.
            item.transform.position += Vector3.up * _sceneManager.GetHorizonLevel();
        }
        _items.Add(item);
        if (_limiter != null) {
            _limiter.AddElement();
            _isDone = _limiter.IsDone();
        }
    }

    Spawnable SelectSpawnable() {
        Spawnable result;
        if (_sortedMandatoryPrefabs.Count > 0) {
            result = _distributor.SelectSpawnable(_sortedMandatoryPrefabs);
            _sortedMandatoryPrefabs.Remove(result);
        } else {
            result = _distributor.SelectSpawnable(_sortedPrefabs);
        }
        return result;
    }

    public void UpdateZs() {
        int sortingLayerId, baseSortingOrder;
        if (_items.Count > 0 && propagateLayer && RetrieveSortingLayerAndOrder(
            out sortingLayerId, out baseSortingOrder
        )) {
            baseSortingOrder += itemZOffset;
            if (sortSpritesByY) {
                _items.Sort(Spawnable.YComparer);
                // For example, with 5 items, a base of 10 and no offset, the base becomes 12 and
                // the items sorted by ascending Y get orders 12, 11, 10, 9 and 8, so the lowest
                // item draws in front and the spread centers on the base.
                baseSortingOrder += _items.Count / 2;
                for (int i = 0; i < _items.Count; i++) {
                    _items[i].SetZ(sortingLayerId, baseSortingOrder - i);
                }
            } else {
                for (int i = 0; i < _items.Count; i++) {
                    // Without Y sorting, every item shares one sorting order.
                    _items[i].SetZ(sortingLayerId, baseSortingOrder);
                }
            }
        }
    }

    bool RetrieveSortingLayerAndOrder(out int sortingLayerId, out int baseSortingOrder) {
        bool result = true;
        if (_parentSortingGroup != null) {
            sortingLayerId = _parentSortingGroup.sortingLayerID;
            baseSortingOrder = _parentSortingGroup.sortingOrder;
        } else if (_parentSpriteRenderer != null) {
            sortingLayerId = _parentSpriteRenderer.sortingLayerID;
            baseSortingOrder = _parentSpriteRenderer.sortingOrder;
        } else {
            // Only reached with at least one item, because UpdateZs checks the item count first.
            SpriteRenderer rd = _items[0].GetSpriteRenderer();
            if (rd != null) {
                sortingLayerId = rd.sortingLayerID;
                baseSortingOrder = rd.sortingOrder;
            } else {
                Log.Err(
                    "Propagate Layer is set to true on spawner '" + name + " but spawned item '" +
                    _items[0].name + "' has no Sprite Renderer or Sorting Group; can't set Z's."
                ); 
                // Out parameters must be assigned; the false result makes UpdateZs skip setting
                // any Z.
                sortingLayerId = 0;
                baseSortingOrder = 0;
                result = false;
            }
        }
        return result;
    }

    public List<Spawnable> GetItems() {
        return _items;
    }

    public override SpawnOrderEnum GetSpawnOrder() {
        return spawnOrder;
    }
}
