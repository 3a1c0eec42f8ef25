/*
 * A bullet swung on a chain around its gun instead of flying freely. ShootFrom records the
 * shooter's active form for the speed factor, casts the gun to MorningStarGun, and connects a
 * pooled chain that depends on this bullet. Each frame, Update places the bullet chainLength from
 * the gun origin, at the gun angle plus angleOffset and mirrored by facing. It then derives the
 * rigidbody velocity from that frame's displacement.
 */
using UnityEngine;

public class MorningStar : Bullet {
	public Chain chainPrefab;
	public float chainLength;
	public float angleOffset;
	
	private Form _form;
	private MorningStarGun _morningStarGun;
	private Chain _chain;

	protected override void Preload(PoolManager pool, int instances = -1) {
		base.Preload(pool, instances);
		chainPrefab.EnsurePreloaded(pool, instances);
	}

	public override void ShootFrom(BaseGun gun, Vector2 unaryVector) {
		if (gun.GetEmplacement().GetRootEntity() is ActorEntity actorEntity) {
			_form = actorEntity.GetActiveForm();
		}
		base.ShootFrom(gun, unaryVector);
		
		_morningStarGun = (MorningStarGun) gun;
		
		_chain = Managers.Pool.PopFromPool(chainPrefab);
		_chain.Connect(gun, this);
		_chain.AddDependency(this);
	}

	protected void Update() {
		// Skipped while deltaTime is zero, which would otherwise make the velocity division by
		// zero.
		if (Time.deltaTime > 0) {
			Vector2 directionVector = DirectionUtils.AngleToUnaryVector(_morningStarGun.angle + angleOffset);
			directionVector = directionVector.FlipIfNeeded(!_gun.IsFacingRight());
			
			var previousPosition = transform.position;
			transform.position = _morningStarGun.origin.GetPosition() + chainLength * directionVector;
			
			_rigidbody.velocity = (transform.position - previousPosition) / Time.deltaTime;
		}
	}

	public override void Remove(RemoveReasonEnum reason) {
		if (!_chain.IsNull()) {
			// The chain's dependency on this bullet is dropped before the chain itself is removed.
			_chain.RemoveDependency(this);
			_chain.Remove(reason);
		}
		base.Remove(reason);
	}

	public override float GetSpeedFactor() {
		return _form == null ? 1f : _form.GetSpeedFactor();
	}
}
