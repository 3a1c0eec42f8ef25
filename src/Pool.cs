/*
 * Holds inactive pooled objects on a stack and moves each pushed object under this pool's
 * transform. It also tracks an active count against an optional limit read from the prefab's
 * instance limiter. Stack.Pop throws on an empty stack, so GetCount must be above zero before
 * calling Pop.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : SafeBehaviour {
    private Stack<IPoolObject> _stack = new Stack<IPoolObject>();
    private int _postInitializationObjects;
    private bool _isApplicationQuitting;
    private int _activeCount;
    private int _maxActiveCount;

    public void Initialize(IPoolObject prefab) {
        name = $"Pool ({prefab.GetGameObject().name})";
        var comp = prefab.GetGameObject().GetComponent<PoolObjectInstanceLimiter>();
        if (comp != null) {
            _maxActiveCount = comp.maxInstances;
        }
    }

    public int GetCount() {
        return _stack.Count;
    }

    public IPoolObject Pop() {
        return _stack.Pop();
    }

    public void Push(IPoolObject poolObject) {
        _stack.Push(poolObject);

        // Reparenting is skipped while the application quits and when the object is already a
        // child of this pool.
        if (!_isApplicationQuitting && (poolObject.GetGameObject().transform.parent != transform)) {
            poolObject.GetGameObject().transform.SetParent(transform, false);
        }
    }

    /// <summary>
    /// Returns -1, -2 and so on for successive calls, so every post-initialization id is negative
    /// and unique within this pool.
    /// </summary>
    public int GetNextPostInitId() {
        _postInitializationObjects++;
        return -_postInitializationObjects;
    }

    void OnApplicationQuit() {
        _isApplicationQuitting = true;
    }

    public void SetActiveCount(int count) {
        _activeCount = count;
    }

    public int GetActiveCount() {
        return _activeCount;
    }

    /// <summary>
    /// A limit of 0 means no limit. The check fires only above the limit: with a maximum of 3, a
    /// count of 3 gives false and 4 gives true.
    /// </summary>
    public bool IsAtMaxActiveCount() {
        return _maxActiveCount > 0 && _activeCount > _maxActiveCount;
    }

    public bool Contains(IPoolObject obj) {
        return _stack.Contains(obj);
    }
}
