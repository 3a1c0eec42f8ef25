using UnityEngine;

// Hitbox that can grab objects
public class GrabHitbox : AttackHitbox
{
    // Components
    private BaseGrabController _grab;

    // Initializes the component
    protected override void Initialize()
    {
        base.Initialize();

        _grab = GetComponentInParent<BaseGrabController>();
    }

    // Deals damage to an attack that functions as a collision trigger.
    protected override void StrikeDamageable(IDamageable damageable)
    {
        base.StrikeDamageable(damageable);

        // Damage is dealt before the grab attempt, even when the grab is refused.
        _grab.TryGrab(damageable);
    }
}
