/*
 * Provides a two-stage death for destroyable objects. StartDeath spawns the hit corpse, effect and
 * sound and starts the death animation. EndDeath spawns the destroyed corpse, effect and sound.
 * Subclasses supply the motion that happens between the two stages.
 */
using UnityEngine;

public abstract class DestroyableDeathSequence : BaseDeathSequence {
  [Header("Initial hit")]
  [Tooltip("Object left on the old location when the destroyed object is hit and starts the death sequence.")]
  public Spawnable hitCorpsePrefab;
  [Tooltip("Visual effect played on hit.")]
  public Explosion hitEffectPrefab;
  [Tooltip("Sound effect played on hit.")]
  public AudioClip hitSound;

  [Header("Final destruction")]
  [Tooltip("Object left on the location where the destroyed object finally disappears.")]
  public Spawnable destroyedCorpsePrefab;
  [Tooltip("Visual effect played on destruction.")]
  public Explosion destroyedEffectPrefab;
  [Tooltip("Sound effect played on destruction.")]
  public AudioClip destroyedSound;

  private PoolManager _pool;
  private AudioManager _audioManager;
  protected IVisible _visible;

  protected override void Initialize() {
    base.Initialize();
    _pool = Managers.Pool;
    _audioManager = Managers.Audio;

    _visible = GetComponent<IVisible>();
  }

  protected override void Preload(PoolManager pool, int instances = -1) {
    base.Preload(pool);
    pool.EnsurePreloaded(hitEffectPrefab, instances);
    pool.EnsurePreloaded(hitCorpsePrefab, instances);
    pool.EnsurePreloaded(destroyedEffectPrefab, instances);
    pool.EnsurePreloaded(destroyedCorpsePrefab, instances);
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);
    CreateEffect(hitCorpsePrefab, hitEffectPrefab, hitSound);
    AnimateDeath();
  }

  protected override void EndDeath() {
    base.EndDeath();
    CreateEffect(destroyedCorpsePrefab, destroyedEffectPrefab, destroyedSound);
  }

  /// <summary>
  /// Either of the two prefabs may be null. The corpse is placed under the same parent, at the
  /// current position and depth. It faces right when the object's world x scale is zero or
  /// positive.
  /// </summary>
  private void CreateEffect(Spawnable corpsePrefab, Explosion effectPrefab, AudioClip sound) {
    if (corpsePrefab != null) {
      var corpse = Managers.Pool.PopFromPool(corpsePrefab, transform.parent);
      corpse.SetFacingRight(transform.lossyScale.x >= 0f, false);
      corpse.SetPosition(GetPosition());
      corpse.SetZ(this, 0);
    }

    if (effectPrefab != null) {
      var effect = _pool.PopFromPool(effectPrefab);
      if (effect != null) {
        // The sound is handed to the effect instead of being played here. If the pool returns no
        // effect, the sound is not played at all.
        effect.SetOverrideSound(sound);
        effect.Init(this);
      }
    } else if (sound != null) {
      _audioManager.Play(sound, gameObject);
    }
  }
}
