using UnityEngine;
using UnityEngine.Events;

// Hitbox handler class specific to enemies
public class AttackHitbox : Hitbox
{
    // Inherited components
    protected override void Initialize()
    {
        base.Initialize();

        // Search the parents and up for a source
        _damageSource = transform.parent.GetComponentInParent<IDamageSource>();
        // Falls back to the owning form entity when no parent damage source exists.
        if (_damageSource == null)
        {
            _damageSource = gameObject.GetFormEntity(true);
        }
    }
}
