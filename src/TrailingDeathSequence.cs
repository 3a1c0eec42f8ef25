/*
 * Makes a destroyed vehicle trail smoke and fire as it falls. At death it is tinted dark red and
 * decides whether to skip the trailing stage. The trailing coroutine runs until a collision,
 * grounding or three seconds have passed. During that time it optionally rotates the actor along
 * its velocity and pops a small explosion every tenth of a second. Enemy vehicles may eject a
 * pilot soldier either during the trail or just before the large final explosion.
 */
using System.Collections;
using UnityEngine;

public class TrailingDeathSequence : BaseExplosiveDeathSequence, IPoppable {
  private const float MaxDuration = 3f;
  private const float ExplosionInterval = 0.1f;
  private const float MinSqrSpeedForRotation = 0.1f;
  private const float MinEjectTime = 0.5f;
  private const float MaxEjectTime = 1f;

  private static readonly Vector2 EjectVelocity = new Vector2(0f, 10f);

  [Tooltip("Prefab of the smaller, repeated explosions.")]
  public Explosion smallExplosionPrefab;
  [Tooltip("Prefab of the big explosion at the end.")]
  public Explosion largeExplosionPrefab;
  [Tooltip("Rotate the actor so that it faces the moving / falling direction?")]
  public bool rotateActor;

  private EnemySpawnManager _enemySpawnManager;
  private bool _crashed;
  private bool _dieInstantly;
  private bool _shouldEjectPilot;
  private float _endTime;

  protected override void Preload(PoolManager pool, int instances = -1) {
    base.Preload(pool);
    smallExplosionPrefab.EnsurePreloaded(pool);
    largeExplosionPrefab.EnsurePreloaded(pool, instances);
  }

  protected override void Initialize() {
    base.Initialize();
    _enemySpawnManager = Managers.EnemySpawn;
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);
    // The && binds tighter than ||. The vehicle dies instantly either when it was thrown, or when
    // the knockback is not upward and it is already grounded.
    _dieInstantly = _form.IsState(PhysicalStateEnum.Thrown) || knockbackVelocity.y <= 0f && _form.IsGrounded();
    _entity.SetColorization(ColorizeSourceEnum.Death, ColorizeType.Replace, Colors.DarkRed, 1f);
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    yield return base.ProcessDeathCoroutine();

    // The ejection roll is made once per death and applies only to enemy-faction entities.
    _shouldEjectPilot = _form.GetEntity().GetFaction() == FactionEnum.Enemies &&
        Random.value < _enemySpawnManager.pilotEjectChance;

    if (!_dieInstantly) {
      yield return TrailingDeathCoroutine();
    }

    // EjectPilot clears the flag, so a pilot already ejected during the trail is not spawned a
    // second time.
    if (_shouldEjectPilot) {
      EjectPilot();
    }

    yield return ExplodeCoroutine(largeExplosionPrefab, new ActualDamage(DamageConstants.SmallExplosionDamage));
  }

  private IEnumerator TrailingDeathCoroutine() {
    // The ejection time falls between 0.5 and 1 second after the trailing stage begins.
    var ejectTime = Time.time + Random.Range(MinEjectTime, MaxEjectTime);

    var wait = new WaitForFixedUpdate();
    // Waiting one physics step before reading the velocity means the three-second limit is counted
    // from after this step.
    yield return wait;

    _endTime = Time.time + MaxDuration;
    if (rotateActor && (_form.GetVelocity().x >= 0f) != _form.IsFacingRight()) {
      _form.SetFacingRight(!_form.IsFacingRight(), true);
    }

    var nextExplosionTime = Time.time;
    _crashed = false;
    while (!ShouldEndTrailingDeath()) {
      if (rotateActor) {
        var velocity = _form.GetVelocity();
        // Below a speed of about 0.32 units per second the rotation is left unchanged.
        if (velocity.sqrMagnitude > MinSqrSpeedForRotation) {
          var zRotation = 90f - velocity.VectorToAngle360();
          if (velocity.x < 0f) {
            // When moving left the actor has been flipped to face left, so the angle is turned by
            // 180 degrees to match.
            zRotation -= 180f;
          }
          _form.transform.SetClampedRotation(zRotation);
        }
      }

      if (_shouldEjectPilot && Time.time > ejectTime) {
        EjectPilot();
      }

      if (Time.time > nextExplosionTime) {
        var explosion = _objectPool.PopFromPool(smallExplosionPrefab);
        if (explosion != null) {
          explosion.Init(_form);
        }
        // The next explosion is scheduled 0.1 seconds after the current time rather than after the
        // previous schedule.
        nextExplosionTime = Time.time + ExplosionInterval;
      }

      yield return wait;
    }
  }

  private bool ShouldEndTrailingDeath() {
    // _crashed is reset at the start of the trail, so only collisions during the trail end it.
    return _crashed || _form.IsGrounded() || Time.time >= _endTime;
  }

  protected override void EndDeath() {
    base.EndDeath();
    // Clears the dark red tint applied in StartDeath.
    _entity.RemoveColorization(ColorizeSourceEnum.Death);
  }

  private void EjectPilot() {
    var enemy = _enemySpawnManager.SpawnSoldier(transform.position);
    enemy.SetVelocity(EjectVelocity);
    enemy.StartInvulnerability(TimeConstants.EnemySoldierEjectInvulTimes);
    _shouldEjectPilot = false;
  }

  /// <summary>
  /// Any collision marks the vehicle as crashed and ends the trail at the next check.
  /// </summary>
  private void OnCollisionEnter2D(Collision2D collision) {
    _crashed = true;
  }
}
