/*
 * Ends the base death coroutine with a single explosion that deals small explosion damage. The
 * explosion prefab is preloaded so that it can be popped at death.
 */
using System.Collections;
using UnityEngine;

public class ExplosionDeathSequence : BaseExplosiveDeathSequence {
  [Tooltip("Prefab of the explosion.")]
  public Explosion explosionPrefab;

  protected override void Preload(PoolManager pool, int instances = -1) {
    base.Preload(pool);
    explosionPrefab.EnsurePreloaded(pool);
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    yield return base.ProcessDeathCoroutine();
    yield return ExplodeCoroutine(explosionPrefab, new ActualDamage(DamageConstants.SmallExplosionDamage));
  }
}
