using UnityEngine;

/// <summary>
/// Object kept by the PoolManager; Prefab points back to the prefab it was made from.
/// </summary>
public interface IPoolObject : IComponent {
    IPoolObject Prefab { get; set; }
    GameObject gameObject { get; }
    void EnsureReset();
}
