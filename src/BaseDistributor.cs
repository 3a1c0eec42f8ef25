using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Role in the ecology:
/// The distributor is the component that actually decides where those spawnables should be spawned.
/// 
/// Functionality:
/// It has the "SelectSpawnable" method, which can be used in case the distributor is supposed to handle 
/// multiple different prefabs.
/// 
/// The actual way the distributor decides where to spawn them can vary wildly, as long as it returns
/// the next position that a given spawnable should be.
/// </summary>
public abstract class BaseDistributor : SafeBehaviour, IDistributor
{
    private const string DistributorRandomTag = "Distributor";

    protected Bounds _bounds;
    public abstract Vector2 GetNextPosition(Spawnable spawnable);

    public virtual void ResetDistributor() { }
    
    /// <summary>
    /// Method can be used to initialize somehow using data from its own MapManager, such as map bounds.
    /// </summary>
    public virtual void InitializeBounds() { }

    public virtual void SetBounds(Bounds bounds)
    {
        _bounds = bounds;
    }

    public virtual Spawnable SelectSpawnable(List<Spawnable> spawnablePrefabs)
    {
        // A shared random tag for all distributors, so the no-repeat history is shared between
        // them.
        return RandomUtils.RandomElementNoRepeat(DistributorRandomTag, spawnablePrefabs, false);
    }
}
