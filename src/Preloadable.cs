/*
 * Preloads pool instances once per requested count: a negative count means the default amount, a
 * null reference throws, and Preload runs only when the pool does not report this object preloaded
 * at that count, after the pool records it.
 */
using System;
using UnityEngine;

public class Preloadable : SafeBehaviour {
    public void EnsurePreloaded(PoolManager pool, int instances = -1) {
        if (this.IsNull()) {
            throw new NullReferenceException("Trying to preload null or invalid reference.");
        }
        if (instances < 0) {
            instances = GameConstants.DefaultPreloadAmount;
        }
        if (!pool.IsPreloaded(this, instances)) {
            pool.SetPreloaded(this, instances);
            Preload(pool, instances);
        }
    }
    
    protected virtual void Preload(PoolManager pool, int instances = -1) {}
}
