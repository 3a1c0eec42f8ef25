using UnityEngine;

// Hitbox owned by the environment for dangerous environmental objects
public class EnvironmentHitbox : Hitbox
{
    // Initializes component values
    protected override void Initialize()
    {
        base.Initialize();

        _damageSource = DamageUtils.GetFactionSource(FactionEnum.Environment);
    }
    
    // Deals damage to an attack that functions as a collision trigger.
    protected override void StrikeDamageable(IDamageable damageable)
    {
        // Environmental hazards never damage weak points.
        if (damageable is not WeakPoint)
        {
            base.StrikeDamageable(damageable);
        }
    }
}
