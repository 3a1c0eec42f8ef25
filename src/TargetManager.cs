/*
 * Keeps a registry of targets by faction and target type, and answers target queries for attacks,
 * homing and lock-ons. Each registered target goes into two TargetDictionary instances: one under
 * its opposing factions and one under its friendly factions. GetTargets picks between them with
 * the friendly flag. Random, nearest and closest-angle searches filter the resulting lists with
 * IsActive, IsTargetable and IsStealth checks. Lock-ons are stored as a LockOn debuff on the
 * target, and position reservations are passed through to TargetPositions.
 */
using Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetManager : BaseManager {

  private class EnemyHealthComparer : IComparer<ITarget> {
    public int Compare(ITarget a, ITarget b) {
      // Ascending by health, so DebugDestroyTarget tries the weakest target first.
      return a.GetHealth() - b.GetHealth();
    }
  }

  public LockOnDebuff lockOnDebuffPrefab;

  private PoolManager _pool;

  private DebugManager _debugManager;
  private DebuffManager _debuffManager;
  private TargetDictionary _opposingTargets = new TargetDictionary();
  private TargetDictionary _friendlyTargets = new TargetDictionary();
  private TargetPositions _targetPositions = new TargetPositions();

  private MyDictionary<FactionEnum, IDamageSource> _deathDamageSources;
  private MyDictionary<FactionEnum, IDamageSource> _bulletExplosionDamageSources;

  private static EnemyHealthComparer enemyHealthComparer = new EnemyHealthComparer();
  
  /// <summary>
  /// Not read anywhere in this class.
  /// </summary>
  private const string RandomTargetTag = "Target";

  protected override void Initialize() {
    base.Initialize();
    _pool = Managers.Pool;
    _debugManager = Managers.Debug;
    _debuffManager = Managers.Debuff;

    lockOnDebuffPrefab.EnsurePreloaded(_pool);
  }

  /// <summary>
  /// Always checks for null beforehand.
  /// </summary>
  public ITarget GetRandomTarget(FactionEnum faction, TargetTypeEnum type, bool friendly = false, ITarget excludedTarget = null) {
    ITarget randomPreregisteredTarget = null;
    List<ITarget> targets = GetTargets(faction, type, friendly);
    // Shuffling first means taking the first match below gives a random choice among the matching
    // targets.
    targets.Shuffle();
    for (int i = 0; i < targets.Count && randomPreregisteredTarget == null; i++) {
      // A candidate must be active and targetable, and must not be the excluded target. If none
      // qualifies, the result is null.
      if (targets[i].IsActive() && targets[i].IsTargetable() && targets[i] != excludedTarget) {
        randomPreregisteredTarget = targets[i];
      }
    }
    return randomPreregisteredTarget;
  }

  public void Register(ITarget target) {
    // Each target is listed under every faction hostile to its own in one dictionary and under
    // every friendly faction in the other. Unregister must receive the same faction lists.
    _opposingTargets.Register(target, DamageUtils.GetOpposingFactions(target.GetFaction()));
    _friendlyTargets.Register(target, DamageUtils.GetFriendlyFactions(target.GetFaction()));
  }

  public void Unregister(ITarget target) {
    _opposingTargets.Unregister(target, DamageUtils.GetOpposingFactions(target.GetFaction()));
    _friendlyTargets.Unregister(target, DamageUtils.GetFriendlyFactions(target.GetFaction()));
  }

  /// <summary>
  /// Returns the first non-null target in typesByPreference. May return null.
  /// </summary>
  public ITarget GetRandomTarget(FactionEnum attackerFaction, TargetTypeEnum[] typesByPreference, bool friendly = false, ITarget excludedTarget = null) {
    ITarget target = null;
    // The loop header calls the single-type overload and then advances i. It stops once a type
    // produces a target or the array runs out. For example, with [Actor, Building] and no valid
    // actor, Building is tried next.
    for (int i = 0; i < typesByPreference.Length && target == null; target = GetRandomTarget(attackerFaction, typesByPreference[i], friendly, excludedTarget), i++) ;
    return target;
  }

  public void DamageAllEnemyTargets(FactionEnum attackerFaction, TargetTypeEnum targetType, ActualDamage damage) {
    List<ITarget> targets = GetTargets(attackerFaction, targetType);
    // Walks the list from the end and skips null entries.
    for (int i = targets.Count - 1; i >= 0; i--) {
      if (targets[i] != null) {
        DamageUtils.FactionHurt(attackerFaction, targets[i], damage, Vector2.zero, true, true, true);
      }
    }
  }

  public ITarget GetHomingProjectileTarget(Vector2 position, Vector2 direction, FactionEnum faction, TargetTypeEnum targetType) {
    ITarget result = null;
    var targets = GetTargets(faction, targetType);
    // A zero direction has no angle to compare against, so the nearest target is used instead.
    if (direction != Vector2.zero) {
      result = GetTargetAtClosestAngle(targets, position, direction);
    } else {
      result = GetClosestTarget(targets, position);
    }
    return result;
  }

  public ITarget GetMagneticTarget(Vector2 position, FactionEnum faction, TargetTypeEnum targetType) {
    var targets = GetTargets(faction, targetType);
    return GetClosestTarget(targets, position);
  }

  private ITarget GetClosestTarget(List<ITarget> targets, Vector2 position) {
    ITarget result = null;
    // The large starting value lets the first eligible target win. Because the comparison is
    // strict, the earlier target is kept on ties.
    float minDistance = int.MaxValue;
    for (int i = 0; i < targets.Count; i++) {
      var target = targets[i];
      // Only targetable, non-stealth targets count here. IsActive is not checked, unlike
      // GetRandomTarget.
      if (target.IsTargetable() && !target.IsStealth()) {
        var distance = (target.GetCenter() - position).magnitude;
        if (distance < minDistance) {
          minDistance = distance;
          result = target;
        }
      }
    }
    return result;
  }

  private ITarget GetTargetAtClosestAngle(List<ITarget> targets, Vector2 origin, Vector2 direction) {
    ITarget result = null;
    float minAngle = int.MaxValue;
    for (int i = 0; i < targets.Count; i++) {
      var target = targets[i];
      if (target.IsTargetable() && !target.IsStealth()) {
        // Vector2.Angle gives the unsigned angle in degrees, from 0 to 180, so targets on either
        // side of the heading are scored the same way.
        var angle = Vector2.Angle(direction, target.GetCenter() - origin);
        if (angle < minAngle) {
          minAngle = angle;
          result = target;
        }
      }
    }
    return result;
  }
  
  public List<ITarget> GetTargets(FactionEnum attackerFaction, TargetTypeEnum type, bool friendly = false) {
    if (!friendly) {
      return _opposingTargets.GetTargets(attackerFaction, type);
    } else {
      return _friendlyTargets.GetTargets(attackerFaction, type);
    }
  }


  public void AddLockOn(HomingBullet pursuer, ITarget target) {
    BaseDebuff debuff = _debuffManager.GetDebuff(target, DebuffType.LockOn);
    // An existing LockOn debuff is reused. Otherwise one is created from the prefab and applied to
    // the target.
    if (debuff == null) {
      debuff = lockOnDebuffPrefab.CopyAndApply(pursuer, target);
    }
    // The cast relies on LockOn debuffs being LockOnDebuff instances.
    if (debuff != null) {
      ((LockOnDebuff)debuff).AddPursuer(pursuer);
    } else {
      Log.Warn($"Could not add lock on to {target.GetGameObject().name}");
    }
  }

  public void RemoveLockOn(HomingBullet pursuer, ITarget target) {
    BaseDebuff debuff = _debuffManager.GetDebuff(target, DebuffType.LockOn);
    if (debuff != null) {
      ((LockOnDebuff)debuff).RemovePursuer(pursuer);
    } else {
      Log.Warn($"Could not remove lock on from {target.GetGameObject().name}");
    }
  }

  public void RegisterTargetPosition(BaseActor actor, Vector2 position) {
    _targetPositions.RegisterTargetPosition(actor, position);
  }

  public bool UnregisterTargetPosition(BaseActor actor) {
    return _targetPositions.UnregisterTargetPosition(actor);
  }

  public Vector2 GetNonOverlapTargetPosition(Vector2 position, float minY, float maxY) {
    return _targetPositions.GetNonOverlapTargetPosition(position, minY, maxY);
  }

  public void DebugDestroyTarget() {
    bool killedTarget = false;
    // Uses the friendly dictionary under the Enemies faction, meaning actors friendly to that
    // faction, and sorts them weakest first.
    var targets = GetTargets(FactionEnum.Enemies, TargetTypeEnum.Actor, true);
    targets.Sort(enemyHealthComparer);
    // Stops at the first target that InstantKill reports as Destroyed.
    for (int i = 0; i < targets.Count && !killedTarget; killedTarget = DebugTryInstantKill(targets[i]), i++) ;
  }

  private bool DebugTryInstantKill(ITarget target) {
    bool killed = false;
    if (target.IsActive()) {
      DamageResult damageResult = DamageUtils.InstantKill(target);
      // A null result, or any effect other than Destroyed, counts as not killed.
      killed = damageResult != null && damageResult.effect == DamageEffectEnum.Destroyed;
    }
    return killed;
  }
}
