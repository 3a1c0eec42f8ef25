/*
 * A destructible bullet thrown by a player. ThrowFrom positions it, records the player and an
 * explosion hitbox prefab, and launches it at initialSpeed along an angle that is mirrored when
 * the player faces left. On removal, that hitbox is popped from the shared pool in place of the
 * base explosion and is credited to the player.
 */
using UnityEngine;

public class Grenade : DestructibleBullet {
	private PlayerEntity _entity;
	private DeployedHitbox _explosionPrefab;

	protected override void Initialize() {
		base.Initialize();
		// The grenade's own damage is replaced with zero projectile damage.
		_currentDamage = new ActualDamage(0, AttackRangeType.Projectile);
	}

	public void ThrowFrom(Vector2 position, PlayerEntity entity, DeployedHitbox explosionPrefab, int throwAngle) {
		EnsureInitialized();
		SetPosition(position);
		_entity = entity;
		_explosionPrefab = explosionPrefab;
		SetDamageSource(_entity);
		UpdateMaterial();
		
		Vector2 throwDirection = DirectionUtils.AngleToUnaryVector(throwAngle);
		Vector2 throwSpeed = initialSpeed * throwDirection;
		throwSpeed = throwSpeed.FlipIfNeeded(!_entity.IsFacingRight());
		SetVelocity(throwSpeed, HitStopInteractionEnum.ApplyAfterHitStop);
	}

	protected override void SpawnExplosion(RemoveReasonEnum reason) {
		DeployedHitbox grenadeExplosion = Managers.Pool.PopFromPool(_explosionPrefab);
		if (grenadeExplosion != null) {
			grenadeExplosion.SetDamage(null, _entity);
			grenadeExplosion.Init(transform.position);
		}
	}
}
