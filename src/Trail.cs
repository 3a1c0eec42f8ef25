/*
 * Pooled trail base that a generator starts and later ends.
 */
using UnityEngine;

public abstract class Trail : PoolObject {
  public abstract void StartTrail(TrailGenerator generator);
  public abstract void EndTrail(TrailGenerator generator);
}
