/*
 * Makes a structure sink into the ground. At death it records the bottom of its box collider and
 * plays the crumbling sound. It then pushes the body downward at crumbleSpeed, places a dust
 * emitter at that base point and optionally lays rubble there. The death coroutine wobbles the
 * structure and shakes the camera and haptics each physics step until it has sunk below the dust
 * cloud. EndDeath then returns the dust cloud to the pool.
 */
using System.Collections;
using UnityEngine;

public class CrumbleDeathSequence : BaseDeathSequence {
  private const float CrumbleWobbleSpeed = 50f;
  private const float CrumbleWobbleAmplitude = 0.2f;
  private const float DustEmitterHeight = 1f;
  private const float DustEmitterExtraWidth = 2f;

  public Spawnable rubblePrefab;
  [Tooltip("Extra width (with respect of the collider) of the rubble.")]
  public float rubbleExtraWidth = 2f;
  public Vector2 rubbleOffset;

  public AudioClip crumblingSound;

  public float crumbleSpeed = 3f;

  private EffectsManager _effectsManager;
  private CameraManager _cameraManager;
  private HapticsManager _hapticsManager;
  private AudioManager _audio;
  private PoolManager _pool;
  private Spawnable _spawnable;
  private Rigidbody2D _rigidbody;
  private BoxCollider2D _collider;

  private Vector3 _basePosition;
  private Emitter _dustCloud;

  protected override void Preload(PoolManager pool, int instances = -1) {
    base.Preload(pool, instances);
    pool.EnsurePreloaded(rubblePrefab, instances);
  }

  protected override void Initialize() {
    base.Initialize();

    _audio = Managers.Audio;
    _effectsManager = Managers.Effects;
    _cameraManager = Managers.Camera;
    _hapticsManager = Managers.Haptics;
    _pool = Managers.Pool;

    _spawnable = GetComponent<Spawnable>();
    _rigidbody = GetComponent<Rigidbody2D>();
    _collider = GetComponent<BoxCollider2D>();
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);

    var bounds = _collider.bounds;
    // The base point is stored because the body moves during the sequence, and the wobble, dust
    // and rubble all refer to the original bottom.
    _basePosition = bounds.Bottom();

    _audio.Play(crumblingSound, gameObject);
    _rigidbody.velocity = new Vector2(0f, -crumbleSpeed);
    _dustCloud = _pool.PopFromPool(_effectsManager.dustEmitter);
    _dustCloud.SetPosition(_basePosition);
    // The dust is two units wider than the collider and one unit tall. For example, a collider 4
    // wide gives dust 6 wide.
    _dustCloud.SetScale(new Vector3(bounds.size.x + DustEmitterExtraWidth, DustEmitterHeight, 1f));
    _dustCloud.SetZ(this, StructureConstants.DustCloudZOffset);

    if (rubblePrefab != null) {
      var rubble = _pool.PopFromPool(rubblePrefab);
      rubble.SetPosition((Vector2) _basePosition + rubbleOffset);
      // Only the rubble's width is changed, to the collider width plus rubbleExtraWidth. Its
      // sprite height is kept.
      rubble.GetSpriteRenderer().size = new Vector2(bounds.size.x + rubbleExtraWidth,
          rubble.GetSpriteRenderer().size.y);
      rubble.SetZ(this, StructureConstants.RubbleZOffset);

      // Only buildings pass their icon palette on to the rubble material.
      if (_spawnable is Building building) {
        rubble.GetSpriteRenderer().material = building.GetIconPalette();
      }
    }
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    yield return base.ProcessDeathCoroutine();

    var wait = new WaitForFixedUpdate();
    // The loop ends once the top of the renderer's bounds drops below the dust cloud's y, which
    // sits at the original bottom. This needs _dustCloud to have been set by StartDeath.
    while (_renderer.bounds.max.y > _dustCloud.transform.position.y) {
      // While time is paused the shake and wobble are skipped, but the loop keeps waiting on
      // physics steps.
      if (Time.timeScale > 0f) {
        _cameraManager.ScreenShake(ScreenShakeConstants.CrumbleScreenShake, GetPosition());
        _hapticsManager.OnBuildingCrumbling(GetPosition());
        // The x position swings around the original base x by up to 0.2 units at 50 radians per
        // second. The y position is left to the rigidbody's fall.
        _spawnable.SetPosition(new Vector2(
            _basePosition.x + Mathf.Sin(Time.time * CrumbleWobbleSpeed) * CrumbleWobbleAmplitude,
            _spawnable.GetPosition().y));
      }

      yield return wait;
    }
  }

  protected override void EndDeath() {
    base.EndDeath();
    _dustCloud.Remove(RemoveReasonEnum.TimeOut);
    _dustCloud = null;
  }
}
