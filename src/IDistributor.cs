using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses what a spawner places next and where.
/// </summary>
public interface IDistributor {
    void SetBounds(Bounds bounds);
    void InitializeBounds();
    void ResetDistributor();
    Spawnable SelectSpawnable(List<Spawnable> spawnablePrefabs);
    Vector2 GetNextPosition(Spawnable spawnable);
}
