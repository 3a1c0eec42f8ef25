/*
 * Base for pooled scene elements that have bounds. Initialize asks the spawn manager whether
 * bounds are already set up for this spawnable and calls InitializeBounds only if not. Spawn
 * activates the game object. Three static comparers order spawnables by area or by position for
 * spawners.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawnable is the base class for any element that can be present in the scale that must be spawned (allocated)
/// before use; the normal example is pooled entities.
/// </summary>
public abstract class Spawnable : PoolObject, IAttachable, IBounded, IComponent {
    public static SpawnableSizeComparer<Spawnable> SizeComparer = new SpawnableSizeComparer<Spawnable>();
    public static SpawnableXComparer<Spawnable> XComparer = new SpawnableXComparer<Spawnable>();
    public static SpawnableYComparer<Spawnable> YComparer = new SpawnableYComparer<Spawnable>();

    SpawnManager _spawnManager;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        base.Initialize();
        EnsureBoundsInitialized();
    }

    public virtual void Spawn(SpawnCauseEnum cause) {
        SetGameObjectActive(true);
    }

    protected void EnsureBoundsInitialized() {
        if (_spawnManager == null) {
            _spawnManager = Managers.Spawn;
        }
        // The spawn manager is marked before InitializeBounds runs, so later Initialize calls skip
        // it.
        if (!_spawnManager.AreBoundsInitialized(this)) {
            _spawnManager.SetBoundsInitialized(this);
            InitializeBounds();
        }
    }

    public virtual bool IsPlayer() {
        return false;
    }

    protected abstract void InitializeBounds();
    public abstract Bounds GetBounds();

    /////////////////////////////////////////////////// Subclasses ///////////////////////////////////////////////////

    public class SpawnableSizeComparer<T> : Comparer<T> where T : Spawnable {
        public override int Compare(T a, T b) {
            // Sorts by descending area; for a with area 4 and b with area 9, the sign of 5 is 1,
            // so a goes after b.
            return (b.GetBounds().size.Area() - a.GetBounds().size.Area()).Sign();
        }
    }

    public class SpawnableXComparer<T> : Comparer<T> where T : Spawnable { 
        public override int Compare(T a, T b) {
            // Ascending X.
            return (a.transform.position.x - b.transform.position.x).Sign();
        }
    }

    public class SpawnableYComparer<T> : Comparer<T> where T : Spawnable {
        public override int Compare(T a, T b) {
            // Ascending Y, so lower items come first.
            return (a.transform.position.y - b.transform.position.y).Sign();
        }
    }
}
