/*
 * Gives a non-player entity an entity enum and a mobility type, and picks up the scene manager and
 * an optional targeting component at initialization. Spawn placement, attack gating and
 * retargeting after a change in mind control all rely on these. When the active form is a
 * structure, it turns off defender hit stop and cannot be damaged directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AIEntity : NonPlayerEntity {

  [Tooltip("Enumerate that identifies this specific entity.")]
  public EntityEnum entityEnum;
  [Tooltip("Is this entity land based, water based or flying?")]
  public MobilityType moveType;

  protected BaseSceneManager _sceneManager;
  private AITargeting _targeting;

  protected override void Initialize() {
    base.Initialize();
    _sceneManager = Managers.Scene;
    _targeting = GetComponent<AITargeting>(false);
  }

  /// <summary>
  /// Signal this EnemyController that it should spawn at the specified position.
  /// setting its move behaviour in the process.
  /// </summary>
  /// <param name="position">The initial spawn position.</param>
  public void SetSpawnPosition(Vector2 position) {
    // The spawn offset is added first, so the base spawn height is looked up at the offset x, with
    // the mobility type choosing the height.
    position += GetSpawnOffset();
    // Spawn HAF entities a certain Y under the screen.
    position += Vector2.up * _sceneManager.GetBaseSpawnHeight(moveType, position.x);
    SetPosition(position);
  }

  public override void Spawn(SpawnCauseEnum cause) {
    base.Spawn(cause);
    // Spawn any entity forms that need it.
    GetActiveForm().Spawn(cause);
  }

  public override bool IsFriendlyFireEnabled() {
    // Both conditions must hold, so an objective that is not mind controlled reports false.
    return IsObjective() && IsMindControlled();
  }

  public EntityEnum GetEntityEnum() {
    return entityEnum;
  }

  protected override IEnumerator IncomingDamageCoroutine(DamageResult damageResult, bool react) {
    // The hit-stop flag is cleared before the base coroutine receives the result, so structures
    // take hits without defender hit stop.
    if (GetActiveForm().IsStructure()) {
      damageResult.defenderHitStop = false;
    }
    yield return base.IncomingDamageCoroutine(damageResult, react);
  }

  public override bool IsDirectlyDamageable() {
    return !GetActiveForm().IsStructure();
  }

  public override CanAttackEnum CanAttack() {
    CanAttackEnum baseResult = base.CanAttack();
    // Extra checks run only when the base result is Enabled, so a base refusal is returned
    // unchanged. The first match among offscreen, no target and stage intro wins, and entities
    // without a targeting component skip the target check.
    if (baseResult == CanAttackEnum.Enabled) {
      if (!IsOnScreen()) {
        baseResult = CanAttackEnum.Disabled_Offscreen;
      } else if (_targeting != null && !_targeting.HasEnemyTarget()) {
        baseResult = CanAttackEnum.Disabled_NoTarget;
      } else if (_sceneManager.GetPlayState() == PlayStateEnum.StageIntro) {
        baseResult = CanAttackEnum.Disabled_StageIntro;
      }
    }
    return baseResult;
  }

  public override void SetMindControlled(bool mindControlled, IEntity master = null) {
    base.SetMindControlled(mindControlled, master);
    // Retargeting runs after the base call has updated the mind-control state.
    if (_targeting != null) {
      _targeting.Retarget();
    }
  }

  public override EntityEnum GetEntityType() {
    return entityEnum;
  }
}
