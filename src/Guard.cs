/*
 * Shield on a form that blocks attacks from sources facing the other way, and registers itself as
 * a damage adjuster with the form's entity. Blocked hits lose their default damage and debuffs in
 * AdjustIncomingDamage, while bullets entering the guard's trigger are reflected or hurt. Each
 * block records the time, which ShouldRaiseGuard uses to keep the guard up for
 * postAttackGuardDuration afterwards.
 */
using UnityEngine;

public class Guard : SafeBehaviour, IDamageAdjuster
{
	public Damage damageToBullets;

	public AudioVisualEffect effectPrefab;

	public float postAttackGuardDuration = 1f;

	/// <summary>
	/// Starts far in the past, so ShouldRaiseGuard is false until the first block.
	/// </summary>
	private float _lastBlockedAttack = -GameConstants.BigNumber;

	private EffectsManager _effectsManager;

	private Form _form;

	private ActorEntity _entity;

	private Collider2D _collider;

	protected override void Initialize()
	{
		base.Initialize();
		_effectsManager = Managers.Effects;
		_collider = GetComponent<Collider2D>();
		_form = GetComponentInParent<Form>();
		_entity = _form.GetEntity();
		_entity.RegisterDamageAdjuster(this);
	}

	public void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
	{
		// Acts only when this guard's form is the entity's active form; structure and resonant
		// damage pass through untouched.
		if (!(_form != _entity.GetActiveForm()) && damage.defaultDamage > 0 && TryBlockAttack(source, damage))
		{
			damage.defaultDamage = 0;
			damage.debuffPrefabs = new BaseDebuff[0];
		}
	}

	public bool TryBlockAttack(IDamageSource source, ActualDamage damage = null)
	{
		// A null damage skips the range check; the form and the source must face opposite ways,
		// and the entity must be guarding or the form able to attack.
		bool blocked = (damage == null || damage.rangeType.IsBlockable()) && _form.IsFacingRight() != source.IsFacingRight() && (_entity.IsState(PhysicalStateEnum.Guarding) || _form.CanAct(ActionCategory.Attack));
		if (blocked)
		{
			_lastBlockedAttack = Time.time;
			if (damage == null || damage.rangeType == AttackRangeType.Impact)
			{
				Vector2 position = GetPosition();
				// The effect's height follows the attacker's centre, clamped to the guard
				// collider's vertical extent.
				position.y = source.GetCenter().y.Cap(_collider.bounds.min.y, _collider.bounds.max.y);
				_effectsManager.GuardEffect(position, _form.IsFacingRight());
			}
		}
		return blocked;
	}

	public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
	{
	}

	public void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true)
	{
	}

	public void OnOutgoingDamage(DamageResult result, IDamageable target)
	{
	}

	public bool ShouldRaiseGuard()
	{
		return Time.time < _lastBlockedAttack + postAttackGuardDuration;
	}

	protected void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.GetComponent<IDamageSource>() is IDamageSource damageSource && DamageUtils.CanHurt(damageSource, _entity, true) && TryBlockAttack(damageSource))
		{
			DestructibleBullet bullet = collider.GetComponent<DestructibleBullet>();
			// A bullet that can't be reflected takes damageToBullets from the entity instead.
			if (bullet != null && !bullet.TryReflect(_entity))
			{
				DamageUtils.Hurt(_entity, bullet, damageToBullets, Vector2.zero, false, false, false);
			}
		}
	}
}
