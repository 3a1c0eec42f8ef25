/*
 * Runs a status effect as a pooled object that sits over its target. CopyAndApply is called on a
 * template debuff. It checks that the target qualifies, then either refreshes a debuff of the same
 * type already on that target or pops a fresh copy from the pool and calls Apply on it. Apply
 * records the attacker and target, registers the debuff with both the target and the debuff
 * manager, and sets its lifetime from the target's debuff vulnerability. Each physics step the
 * debuff removes itself once the target is inactive, and otherwise keeps its icon positioned over
 * the target. Faction and elite queries are forwarded to the attacker.
 */
using UnityEngine;

public abstract class BaseDebuff : PoolObject, IDamageSource, IComponent, IDamageAdjuster {
  public Color targetTintColor = Colors.White;
  [Tooltip("Priority of this debuff's tint when multiple debuffs are applied to the same target. Higher = more priority.")]
  public int tintPriority = -1;
  public float targetTintStrength;

  public TargetTypeEnum[] validTargets = {TargetTypeEnum.Actor};

  public Vector2 iconAnchor = new Vector2(0.5f, 1f);
  public Vector2 iconOffset = new Vector2(0f, 1f);

  public float duration;

  private DebuffManager _debuffManager;
  protected Expirable _expirable;
  protected IDamageSource _attacker;
  protected ITarget _target;

  public abstract DebuffType GetDebuffType();

  protected override void Initialize() {
    base.Initialize();
    _debuffManager = Managers.Debuff;
    _expirable = GetComponent<Expirable>(false);
  }

  protected void FixedUpdate() {
    if (!ObjectUtils.IsActive(_target)) {
      Remove(RemoveReasonEnum.Dependency);
      return;
    }

    UpdateDebuff();
  }

  /// <summary>
  /// A target qualifies only if its type appears in validTargets, its health is above zero and it
  /// is not immune to debuffs. An empty validTargets array therefore rejects every target.
  /// </summary>
  protected virtual bool CanApply(ITarget target) {
    var valid = false;
    var targetType = target.GetTargetType();
    for (int i = 0; i < validTargets.Length && !valid; i++) {
      if (validTargets[i] == targetType) {
        valid = true;
      }
    }
    valid = valid && target.GetHealth() > 0;
    valid = valid && target.GetVulnerability(VulnerabilityType.Debuff) != VulnerabilityStrength.Immune;
    return valid;
  }

  /// <summary>
  /// Returns null both when the target does not qualify and when an existing debuff of the same
  /// type is refreshed. Only a newly popped copy is returned. A refreshed debuff keeps its original
  /// attacker and only restarts its lifetime.
  /// </summary>
  public virtual BaseDebuff CopyAndApply(IDamageSource attacker, ITarget target) {
    BaseDebuff debuff = null;
    if (CanApply(target)) {
      var sameBaseDebuff = Managers.Debuff.GetDebuff(target, GetDebuffType());
      if (sameBaseDebuff != null) {
        sameBaseDebuff.Reapply();
      } else {
        // Here this is the template, so the copy comes from the pool that belongs to this prefab.
        debuff = Managers.Pool.PopFromPool<BaseDebuff>(this);
        debuff.Apply(attacker, target);
      }
    }

    return debuff;
  }

  public virtual void Apply(IDamageSource attacker, ITarget target) {
    _attacker = attacker;
    _target = target;
    _target.AttachDebuff(this);

    _debuffManager.Apply(this, target);
    // The lifetime is the base duration times the vulnerability multiplier. For example, a
    // duration of 4 with a multiplier of 0.5 gives 2 seconds.
    SetRemainingLifetime(GetDuration(_target.GetVulnerability(VulnerabilityType.Debuff)));

    MoveToTarget();
  }

  public virtual void Reapply() {
    if (_expirable != null) {
      _expirable.RestartLifetime();
    }
  }

  /// <summary>
  /// Moves the debuff to a new target and keeps its remaining lifetime. It unregisters from the old
  /// target before registering with the new one, and it needs _target to be set already.
  /// </summary>
  public void SwitchTargets(ITarget newTarget) {
    _target.DetachDebuff(this);
    _debuffManager.Remove(this, _target);

    newTarget.AttachDebuff(this);
    _debuffManager.Apply(this, newTarget);
    _target = newTarget;
    MoveToTarget();
  }

  /// <summary>
  /// Runs through the template, so the usual qualification and same-type refresh rules apply to the
  /// new target. The resulting debuff is discarded here.
  /// </summary>
  public void PropagateTo(ITarget newTarget) {
    ((BaseDebuff) Prefab).CopyAndApply(_attacker, newTarget);
  }

  protected Vector2 GetTargetPosition() {
    // Finds the point at iconAnchor inside the target's bounds and adds iconOffset. The defaults
    // give the top centre of the bounds, raised by one unit.
    return iconOffset + MathUtils.GetAnchoredPosition(_target.GetBounds(), iconAnchor);
  }

  /// <summary>
  /// Without an Expirable component this does nothing, and neither does Reapply, so the debuff has
  /// no timed end.
  /// </summary>
  public void SetRemainingLifetime(float lifetime) {
    if (_expirable != null) {
      _expirable.RestartLifetime(lifetime);
    }
  }

  public virtual ColorizeType GetColorizationType() {
    return ColorizeType.Replace;
  }

  public virtual Color GetColorizationColor() {
    return targetTintColor;
  }

  public virtual float GetColorizationStrength() {
    return targetTintStrength;
  }
  
  protected virtual void UpdateDebuff() {
    MoveToTarget();
  }

  private void MoveToTarget() {
    SetPosition(GetTargetPosition());
  }

  public ITarget GetTarget() {
    return _target;
  }
  
  public FactionEnum GetFaction() {
    return _attacker.GetFaction();
  }

  public virtual float GetDuration(VulnerabilityStrength targetVulnerability) {
    // Immunity is only logged. The duration is still computed with the immune multiplier.
    if (targetVulnerability == VulnerabilityStrength.Immune) {
      Log.Err("Applied debuff to actor that is invulnerable to debuffs.");
    }
    return duration * targetVulnerability.GetMultiplier();
  }

  public override void Remove(RemoveReasonEnum reason) {
    // The null check lets a debuff that was never applied go back to the pool without touching the
    // manager.
    if (!ObjectUtils.IsNull(_target)) {
      _debuffManager.Remove(this, _target);
      _target.DetachDebuff(this);
    }
    base.Remove(reason);
  }

  public IDamageSource GetParentDamageSource(bool traverseSubEntities = false) {
    return _attacker;
  }

  public virtual void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly) {}
  public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target) {}
  public virtual void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true) {}
  public void OnOutgoingDamage(DamageResult result, IDamageable target) {}

  public void SetZReference(SpriteRenderer reference) {
    SetZ(reference, _originalSortingOrder);
  }

  public virtual bool IsLocked(ActionCategory action) {
    return false;
  }
  
  public bool IsElite() {
    return _attacker.IsElite();
  }
}
