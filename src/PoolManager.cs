using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one Pool per prefab and hands out instances from it, instantiating only when a pool is
/// empty. Pools are keyed by the prefab object, so every instance must carry its Prefab to find its
/// way back.
/// </summary>
public class PoolManager : BaseManager
{
    [Serializable]
    public class PreloadableAmount
    {
        public Preloadable preloadable;
        public int amount;
    }

    public Pool poolPrefab;

    [ArrayElementTitle("preloadable")]
    public PreloadableAmount[] preloadedObjects;

    private MyDictionary<IPoolObject, Pool> _pools = new MyDictionary<IPoolObject, Pool>();
    private MyDictionary<Preloadable, int> _preloads = new MyDictionary<Preloadable, int>();

    private bool _preloadComplete;
    private bool _sceneClosing;

    /// <summary>
    /// Preloading runs during initialization so instances exist before gameplay; calls after the
    /// preload event only log a warning and still work.
    /// </summary>
    protected override void Initialize()
	{
        base.Initialize();
        Managers.Event.onPreloadComplete += OnPreloadComplete;

        for (int i = 0; i < preloadedObjects.Length; i++)
        {
            preloadedObjects[i].preloadable.EnsurePreloaded(this, preloadedObjects[i].amount);
        }
    }

    /// <summary>
    /// Creates enough instances of a certain object to fill the pool.
    /// </summary>
    /// <param name="prefab">The object's prefab.</param>
    /// <param name="preloadAmount">The amount of instances to create.</param>
    public bool Preload<T>(T prefab, int preloadAmount = -1) where T : IPoolObject
	{
	    // Late preloads are allowed but warned about because they instantiate during play.
	    if (_preloadComplete)
	    {
	        Log.Warn("Preload called for prefab " + prefab + " after preload phase has ended.");
	    }

		Pool pool = GetPool(prefab);

        // A negative amount means "use the default" of 10 instances.
        if (preloadAmount < 0)
        {
            preloadAmount = GameConstants.DefaultPreloadAmount;
        }

        // Reports whether any instances were created; the pool is only topped up to the amount,
        // never shrunk. With 4 pooled and an amount of 10, six are created and true is returned.
        bool wasNotPreloaded = (pool.GetCount() < preloadAmount);

        for (int i = preloadAmount - pool.GetCount(); i > 0; i--)
        {
            // The loop counter doubles as the ordinal passed to CreateObject.
            IPoolObject instance = CreateObject(prefab, i, pool.transform);
            pool.Push(instance);
        }

		return wasNotPreloaded;
	}

	private void OnPreloadComplete()
	{
        _preloadComplete = true;

		// Mostly for prettiness, but also a slight performance gain.
		// Don't want to sort in builds to preserve ordinals (for deterministic RNG purposes).
		if (Managers.Debug.IsEditor())
		{
			var children = new List<Transform>();

			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				Transform child = transform.GetChild(i);
				children.Add(child);
				child.SetParent(null, false);
			}

			children.Sort((t1, t2) => t1.name.CompareTo(t2.name));

			foreach (Transform child in children)
			{
				child.SetParent(transform, false);
			}
		}
	}

	/// <summary>
	/// Get an instance of a pooled object. Call Object.Instantiate if no objects are left in the pool.
	/// </summary>
	/// <param name="prefab">The object's prefab.</param>
	/// <param name="container">(optional) The object's parent.</param>
	/// <param name="active">Should the object be setActive(true)? Future Unity versions could possibly remove setActive.</param>
	/// <param name="initialize">Should the object be initialized? Only suitable for PoolObjects.</param>
	/// <returns></returns>
	public T PopFromPool<T>(T prefab, Transform container = null, bool active = true, bool initialize = true) where T : IPoolObject
	{
		IPoolObject poolObject = null;
		Pool pool = GetPool(prefab);

		// When the pool's active limit is reached this returns default(T), so callers must check
		// for null.
		if (pool.IsAtMaxActiveCount())
        {
            return default(T);
        }

        if (pool.GetCount() <= 0)
		{
            // An empty pool instantiates on demand, using the pool's next post-init id as ordinal.
            poolObject = CreateObject(prefab, pool.GetNextPostInitId(), pool.transform);
        }
		else
		{
			poolObject = pool.Pop();
		}

		// The active count rises on every pop and falls only in PushToPool, so both paths must
		// stay paired.
		pool.SetActiveCount(pool.GetActiveCount() + 1);

		// Parenting happens before reset and activation so OnPop and OnEnable already see the
		// final parent; a null container puts the object at the scene root.
		poolObject.GetGameObject().transform.SetParent(container, false);

		if (initialize)
		{
			poolObject.EnsureReset();
		}

		if (active)
		{
			poolObject.GetGameObject().SetActive(true);
		}

		// The popped component may be a different IPoolObject on the same object than T, so the
		// matching component is looked up.
		if (!(poolObject is T))
		{
			poolObject = poolObject.GetGameObject().GetComponent<T>();
		}

		if (!(poolObject is T))
		{
			Log.Err(poolObject.GetGameObject().name + " could not be cast after dequeing from pool; it might contain two scripts that derive from PoolObject.");
		}

		return (T) poolObject;
	}

	/// <summary>
	/// Get a pool. If the pool has not been instanced yet, it instances it.
	/// </summary>
	/// <param name="prefab">The object's prefab.</param>
	/// <returns></returns>
	private Pool GetPool(IPoolObject prefab)
    {
        if (!_pools.ContainsKey(prefab))
        {
            // The pool container is deactivated so pooled children stay inactive under it.
            var instance = Instantiate(poolPrefab, transform);
            instance.Initialize(prefab);
            instance.SetGameObjectActive(false);
            _pools.Add(prefab, instance);
        }

        return (_pools[prefab]);
    }

	/// <summary>
	/// Creates an object.
	/// </summary>
	/// <param name="prefab">The object's prefab.</param>
	/// <param name="ordinal"></param>
	/// <param name="pool">The Pool to use as parent.</param>
	/// <returns></returns>
	private IPoolObject CreateObject(IPoolObject prefab, int ordinal, Transform pool)
	{
        GameObject go = Instantiate(prefab.GetGameObject(), pool);
        go.SetActive(false);

        // Every IPoolObject on the instance gets the prefab so any of them can push the object
        // back; the first one found is the one stored in the pool.
        IPoolObject[] poolObjects = go.GetComponents<IPoolObject>();

        // Point all IPoolObjects to the prefab.
	    for (int i = 0; i < poolObjects.Length; i++)
	    {
	        poolObjects[i].Prefab = prefab;
	    }

        return (poolObjects[0]);
	}

	public void PushToPool(IPoolObject poolObject)
	{
	    if (poolObject == null)
	    {
	        Log.Err("Object is null, can't push to pool.");
	        return;
	    }

        GameObject go = poolObject.GetGameObject();

		// While the scene is closing pools are being torn down, so the object is only deactivated,
		// not stored.
		if (!_sceneClosing)
		{
			IPoolObject prefabObject = poolObject.Prefab;

			if (prefabObject != null)
			{
				Pool pool = GetPool(prefabObject);

				// Guards against pushing the same object twice, which would also decrement the
				// active count twice.
				if (!pool.Contains(poolObject))
				{
					pool.Push(poolObject);
					pool.SetActiveCount(pool.GetActiveCount() - 1);
				}
			}
			else
			{
				Log.Err("Object has no prefab (not popped from pool), can't push to pool.");
			}
		}

		go.SetActive(false);
	}

	public void PushAllInactiveInstancesToPool(PoolObject prefab)
    {
        // FindObjectsOfTypeAll also returns inactive objects, which is why inactive instances can
        // be found here.
        PoolObject[] poolObjects = (PoolObject[]) Resources.FindObjectsOfTypeAll(prefab.GetType());

        for (int i = 0; i < poolObjects.Length; i++)
        {
            if (!poolObjects[i].IsActive() && poolObjects[i].Prefab != null && poolObjects[i].Prefab.Equals(prefab))
            {
                PushToPool(poolObjects[i]);
            }
        }
    }

	public void ReleaseItems(IPoolObject prefab, bool destroyObject = false)
	{
	    if (prefab == null)
	    {
	        return;
	    }

		Pool pool = GetPool(prefab);

		if (pool == null)
		{
			return;
		}

		// Without destroyObject the popped objects are only dropped from the pool and stay in the
		// scene.
		while (pool.GetCount() > 0)
		{
			IPoolObject poolObject = pool.Pop();

			if (destroyObject)
			{
				Destroy(poolObject.GetGameObject());
			}
		}
	}

	public void ReleasePool()
	{
		// Set first so objects removed while the pools are destroyed skip PushToPool's
		// bookkeeping.
		_sceneClosing = true;

		foreach (KeyValuePair<IPoolObject, Pool> entry in _pools)
		{
			Pool pool = entry.Value;

			while (pool.GetCount() > 0)
			{
				IPoolObject poolObject = pool.Pop();

				if (!ObjectUtils.IsNull(poolObject))
				{
					Destroy(poolObject.GetGameObject());
				}
				else
				{
                    Log.Err("Null object in pool!");
				}
			}
		}

		_pools = null;
		_pools = new MyDictionary<IPoolObject, Pool>();

	    _preloads = new MyDictionary<Preloadable, int>();
        _preloadComplete = false;
	}

    /// <summary>
    /// Returns true if preloadable has been preloaded with at least the minimum amount requested.
    /// </summary>
    /// <param name="preloadable"></param>       
    /// <param name="minimumAmount"></param>
    /// <returns></returns>
    public bool IsPreloaded(Preloadable preloadable, int minimumAmount)
    {
        return _preloads.ContainsKey(preloadable) && (_preloads[preloadable] >= minimumAmount);
    }

    /// <summary>
    /// Overwrites any earlier amount, so a smaller later value lowers what IsPreloaded reports.
    /// </summary>
    public void SetPreloaded(Preloadable preloadable, int amount = -1)
    {
        if (_preloads.ContainsKey(preloadable))
        {
            _preloads[preloadable] = amount;
        }
        else
        {
            _preloads.Add(preloadable, amount);
        }
    }

    public void EnsurePreloaded(Preloadable preloadable, int instances = -1)
    {
        if (preloadable != null)
        {
            preloadable.EnsurePreloaded(this, instances);
        }
    }
}
