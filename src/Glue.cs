/*
 * A trigger under an AttachableBullet that asks the bullet to attach to a touched damageable,
 * provided that damageable is not a projectile and the bullet can hurt it.
 */
using UnityEngine;

public class Glue : SafeBehaviour {
	private AttachableBullet _bullet;

	protected override void Initialize() {
		base.Initialize();
		_bullet = GetComponentInParent<AttachableBullet>();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		IDamageable damageable = other.gameObject.GetDamageable();

		if (damageable != null && !(damageable is BaseProjectile) && _bullet.CanHurt(damageable)) {
			_bullet.TryAttach(damageable);
		}
	}
}
