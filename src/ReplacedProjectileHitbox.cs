using UnityEngine;

public class ReplacedProjectileHitbox : SafeBehaviour
{
    private BaseProjectile _projectile;

    protected override void Initialize()
    {
        base.Initialize();

        _projectile = GetComponentInParent<BaseProjectile>();
        // The projectile's contact handling is routed through this child from now on.
        _projectile.SetHitBoxReplaced();

        // IMPORTANT: OnTriggerEnter2D does not report collisions if both the trigger and other are children of a parent
        // with a Rigidbody2D. We're avoiding this by putting Rigidbody2D in different place :)
        if (GetComponent<Rigidbody2D>() == null)
        {
            Log.Err("ReplacedProjectileHitbox without Rigidbody2D in the same child; collisions will be reported twice!");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        IDamageable damageable = other.gameObject.GetDamageable();
        // Only damageables the projectile is allowed to hurt are forwarded. The damage response
        // stays in the projectile.
        if ((damageable != null) && DamageUtils.CanHurt(_projectile, damageable, true))
        {
            _projectile.OnDamageableContact(damageable);
        }
    }
}
