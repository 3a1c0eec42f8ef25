/*
 * A pooled bullet that can itself be damaged. It tracks a budget of remaining hits, which piercing
 * contacts and incoming damage use up, and it spawns an explosion when it is removed. OnPop resets
 * the per-shot state. Reflect, reached through TryReflect or called directly, switches the
 * bullet's faction, grants extra hits once and replaces its damage multiplier; SpawnExplosion
 * applies that same multiplier. Incoming damage flows through AdjustIncomingDamage, then
 * ReduceHealth, then OnIncomingDamage, which calls Remove on destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DestructibleBullet : Bullet, IDamageable {
	/// <summary>
	/// Extra hits granted on the first reflection only, added on top of the normal hit budget.
	/// </summary>
	private const int ReflectedExtraHits = 2;

	[Tooltip("Number of collisions this bullet can take before exploding. 0 = infinite (bullet can't be destroyed).")]
	public int hits = 1;
	[Tooltip("Explosion that this bullet creates when destroyed.")]
	public Explosion explosionPrefab;
	[Tooltip("Damage that this bullet's explosion causes.")]
	public Damage baseExplosionDamage = new Damage(0, AttackRangeType.Explosion);
	[Tooltip("Explosion that this bullet creates when remotely detonated.")]
	public Explosion remoteDetonationExplosionPrefab;
	[Tooltip("Damage that this bullet's explosion causes when remotely detonated.")]
	public Damage remoteDetonationExplosionDamage = new Damage(0, AttackRangeType.Explosion);
	[Tooltip("Can this bullet be reflected back?")]
	public bool reflectable = true;
	
	protected Collider2D _collider;
	protected bool _isReflected;
	protected int _remainingHits;

	/// <summary>
	/// Multiplier currently baked into _currentDamage; Reflect divides it back out before applying
	/// a new one.
	/// </summary>
	private float _damageFactor = 1f;

	protected override void Preload(PoolManager pool, int instances = -1) {
		base.Preload(pool, instances);
		if (explosionPrefab != null) {
			explosionPrefab.EnsurePreloaded(pool, instances);
			baseExplosionDamage.Preload(pool);
		}
	}

	protected override void InitializeBounds() {
		base.InitializeBounds();
		_collider = GetComponent<Collider2D>();
	}
	
	public override void OnPop(bool isNew) {
		base.OnPop(isNew);
		_isReflected = false;
		_damageFactor = 1f;
		// A hits value of 0 or less becomes int.MaxValue / 4, a large budget that stays far from
		// overflow when Reflect adds ReflectedExtraHits.
		_remainingHits = hits > 0 ? hits : int.MaxValue / 4;
	}

	public override void Remove(RemoveReasonEnum reason) {
		base.Remove(reason);
		// Zeroing the hits makes IsDestroyed report true after removal, whatever the reason was.
		_remainingHits = 0;
		
		SpawnExplosion(reason);
	}

	/// <summary>
	/// Remote detonation uses its own prefab and damage when that prefab is set. Any other reason,
	/// or a missing remote prefab, falls back to the base explosion, and with no prefab at all
	/// nothing spawns. Explosion damage is scaled by _damageFactor, so a bullet reflected with
	/// factor 2 explodes for twice its configured damage.
	/// </summary>
	protected virtual void SpawnExplosion(RemoveReasonEnum reason) {
		Explosion explosion = null;
		ActualDamage damage = null;
		
		if (reason == RemoveReasonEnum.RemoteDetonation && remoteDetonationExplosionPrefab != null) {
			explosion = _pool.PopFromPool(remoteDetonationExplosionPrefab);
			damage = new ActualDamage(remoteDetonationExplosionDamage);
		} else if (explosionPrefab != null) {
			explosion = _pool.PopFromPool(explosionPrefab);
			damage = new ActualDamage(baseExplosionDamage);
		}

		if (explosion != null) {
			damage.Amplify(_damageFactor);
			explosion.SetDamage(damage, this);
			explosion.Init(this);
		}
	}
	
	/// <summary>
	/// Succeeds only for a reflectable bullet whose reflector has an ActorEntity root with an
	/// active-form reflect factor above zero; that factor becomes the new damage factor.
	/// </summary>
	public bool TryReflect(IDamageSource reflector) {
		bool reflected = false;
		if (reflectable) {
			IEntity reflectorEntity = reflector.GetRootEntity();
			if (reflectorEntity != null) {
				if (reflectorEntity is ActorEntity actorEntity) {
					float reflectorReflectFactor = actorEntity.GetActiveForm().GetReflectFactor();
					if (reflectorReflectFactor > 0f) {
						Reflect(reflector, reflectorReflectFactor, true);
						_effectsManager.GuardEffect(transform.position, !IsFacingRight());
						reflected = true;
					}
				}
			}
		}

		return reflected;
	}

	public virtual void Reflect(IDamageSource newDamageSource, float damageFactor, bool reflectVelocity) {
		var newFaction = newDamageSource.GetFaction();
		OnParryOrReflect(_faction, newFaction);
		
		SetFaction(newFaction);

		// Only the first reflection refills the hit budget; later reflections change faction and
		// damage but keep the remaining count.
		if (!_isReflected) {
			_remainingHits = (hits > 0 ? hits : int.MaxValue / 4) + ReflectedExtraHits;
			_isReflected = true;
		}
		
		// Undoing the old factor first makes factors replace rather than stack: reflecting with 2
		// and then 1.5 leaves a net factor of 1.5, not 3.
		_currentDamage.Amplify(1f / _damageFactor);
		_damageFactor = damageFactor;
		_currentDamage.Amplify(_damageFactor);
		UpdateMaterial();

		if (_expirable != null) {
			_expirable.RestartLifetime();
		}

		if (reflectVelocity) {
			// Raising the reversed velocity to at least MinReflectedProjectileSpeed lets a slow or
			// stopped bullet still travel back.
			Vector2 newVelocity = -GetVelocity();
			newVelocity = DirectionUtils.ClampMinMagnitude(newVelocity, PhysicsConstants.MinReflectedProjectileSpeed);
			SetVelocity(newVelocity, HitStopInteractionEnum.ApplyAfterHitStop);
		}
	}

	public TargetTypeEnum GetTargetType() {
		return TargetTypeEnum.Bullet;
	}

	public override Bounds GetBounds() {
		EnsureBoundsInitialized();
		return _collider.bounds;
	}

	public bool IsDirectlyDamageable() {
		return true;
	}

	public VulnerabilityStrength GetVulnerability(VulnerabilityType type) {
		return VulnerabilityStrength.VeryWeak;
	}

	public float GetAttackStrength(int damage, VulnerabilityType type) {
		return 1f;
	}

	/// <summary>
	/// Melee, pushback and AoE hits deal the whole remaining hit count, destroying the bullet in
	/// one blow. Anti-pilot damage is left as is, and every other range type removes exactly one
	/// hit.
	/// </summary>
	public virtual void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly) {
		switch (damage.rangeType) {
			case AttackRangeType.Melee:
			case AttackRangeType.Pushback:
			case AttackRangeType.AoE:
				damage.defaultDamage = _remainingHits;
				break;
			case AttackRangeType.AntiPilot:
				break;
			default:
				damage.defaultDamage = 1;
				break;
		}
	}

	public virtual void ReduceHealth(int damage, IDamageSource source) {
		_remainingHits -= damage;
	}

	public virtual void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true) {
		switch (result.effect) {
			case DamageEffectEnum.Damaged:
				SpawnHitEffect();
				HitStop(false);
				break;
			case DamageEffectEnum.Destroyed:
				// Before Remove spawns the explosion, a non-player bullet's damage source is
				// switched to the players' faction source; if a melee hit destroyed it, this also
				// counts as a parry.
				if (GetFaction() != FactionEnum.Players) {
					if (result.rangeType == AttackRangeType.Melee) {
						OnParryOrReflect(GetFaction(), source.GetFaction());
					}

					SetDamageSource(DamageUtils.GetFactionSource(FactionEnum.Players));
				}
				
				Remove(RemoveReasonEnum.Destroyed);
				break;
		}
	}

	private void OnParryOrReflect(FactionEnum bulletFaction, FactionEnum parrierFaction) {
		Managers.Achievements.OnBulletParried(bulletFaction, parrierFaction);
	}

	public bool IsObjective() {
		return false;
	}

	public int GetHealth() {
		return _remainingHits;
	}

	protected override void OnContact(GameObject other, OnContactEnum onContact) {
		base.OnContact(other, onContact);
		
		// Each piercing contact spends one hit, and reaching zero removes the bullet as having hit
		// its target.
		if (onContact == OnContactEnum.Pierce) {
			_remainingHits--;
			if (_remainingHits <= 0) {
				Remove(RemoveReasonEnum.HitTarget);
			}
		}
	}

	protected void SpawnHitEffect() {
		_effectsManager.HitEffect(transform.position);
	}

	public override bool IsDestroyed() {
		return GetHealth() <= 0;
	}

	public virtual bool IsInvulnerable() {
		return false;
	}

	public bool IsReflected() {
		return _isReflected;
	}
}
