/*
 * Pooled hitbox that keeps a damage and its source from SetDamage and hurts damageable colliders
 * entering its trigger. Popping clears both, and a reused instance also stops its coroutines.
 */
using UnityEngine;

public class DeployedHitbox : AudioVisualEffect {
    //Logic
    protected ActualDamage _baseDamage;
    IDamageSource _damageSource;

    //Automatic
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);

        _baseDamage = null;
        _damageSource = null;

        if(!isNew) {
            StopAllCoroutines();
        }
    }

    public virtual void SetDamage(ActualDamage damage, IDamageSource damageSource) {
        _baseDamage = damage;
        _damageSource = damageSource;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider) {
        IDamageable damageable = collider.gameObject.GetDamageable();
        // Damage is dealt only if this damage for the target's type is positive and the source may
        // hurt it. The offset passed runs from the hitbox to the collider.
        if(_baseDamage != null && damageable != null && !_damageSource.IsNull() && _baseDamage.GetDamage(damageable.GetTargetType()) > 0 && DamageUtils.CanHurt(_damageSource, damageable)) {
            DamageUtils.Hurt(_damageSource, damageable, _baseDamage, collider.GetPosition() - GetPosition());
        }
    }
}
