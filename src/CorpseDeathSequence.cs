/*
 * Swaps a dying actor for a separate corpse object. The corpse is popped from the pool once, when
 * the sequence initializes, under the actor's parent. At death it is placed at the actor's
 * position and depth and activated, and it is launched with corpseVelocity if that is non-zero. A
 * death sound plays first if one is set.
 */
using UnityEngine;

public class CorpseDeathSequence : BaseDeathSequence {
  [Tooltip("Destroyed version of the actor.")]
  public PoolObject corpsePrefab;
  [Tooltip("Velocity applied to the destroyed version upon spawning.")]
  public Vector2 corpseVelocity;

  [Tooltip("Sound made upon destruction.")]
  public AudioClip deathSound;

  private PoolObject _corpse;

  protected override void Preload(PoolManager pool, int instances = -1) {
    base.Preload(pool, instances);
    if (corpsePrefab != null) {
      corpsePrefab.EnsurePreloaded(pool, instances);
    }
  }

  protected override void Initialize() {
    base.Initialize();

    if (corpsePrefab != null) {
      _corpse = Managers.Pool.PopFromPool<PoolObject>(corpsePrefab, transform.parent);
    }
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);

    if (deathSound != null) {
      Managers.Audio.Play(deathSound, gameObject);
    }

    if (_corpse != null) {
      _corpse.SetPosition(transform.position);
      _corpse.SetZ(GetZ());
      _corpse.SetGameObjectActive(true);

      if (corpseVelocity != Vector2.zero) {
        // The velocity is mirrored when the knockback points left. This requires the corpse prefab
        // to have a Rigidbody2D.
        _corpse.GetComponent<Rigidbody2D>().velocity = corpseVelocity.FlipIfNeeded(knockbackVelocity.x < 0f);
      }
    }
  }
}
