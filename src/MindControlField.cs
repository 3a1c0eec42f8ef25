/*
 * Field that, on contact, applies a copy of its mind control debuff to damageable targets the
 * player entity may hurt, instead of dealing damage.
 */
using UnityEngine;

public class MindControlField : Field {
    public MindControlDebuff mindControlDebuffPrefab;

    protected override void OnTriggerEnter2D(Collider2D collider) {
        var damageable = collider.gameObject.GetDamageable();
        if(damageable != null && damageable is ITarget && DamageUtils.CanHurt(_entity, damageable)) {
            mindControlDebuffPrefab.CopyAndApply(_entity, damageable as ITarget);
        }
    }
}
