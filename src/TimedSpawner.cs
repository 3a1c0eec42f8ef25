using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawner that spawns items at random on a set interval.
/// </summary>
public class TimedSpawner : SimpleSpawner {
    /// <summary>
    /// Time between spaws.
    /// </summary>
    [Tooltip("Time between spaws.")]
    public float spawnTime = 2;

    /// <summary>
    /// Variability of time between spaws.
    /// </summary>
    [Tooltip("Variability of time between spaws.")]
    public float spawnTimeNoise = 1;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void PlaceItems() {
        _distributor.InitializeBounds();
        StartCoroutine(PlaceItemsCoroutine());
    }

    IEnumerator PlaceItemsCoroutine() {
        while (!_isDone) {
            // The wait comes before each spawn, so the first item appears after a delay too.
            yield return new WaitForSeconds(spawnTime + RandomUtils.Noise(spawnTimeNoise));
            CreateAndPlaceItem();
        }
    }
}
