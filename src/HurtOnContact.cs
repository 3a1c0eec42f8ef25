/*
 * Puts the actor's active form on the Destroyable layer. Whenever a collider carrying a damage
 * source enters its trigger, it hurts the actor with a fixed amount of melee damage.
 */
using UnityEngine;

public class HurtOnContact : SafeBehaviour
{
    public int contactDamage;

    private ActorEntity _entity;

    protected override void Initialize()
    {
        base.Initialize();

        _entity = this.GetComponent<ActorEntity>();
        // The actor is initialized first because its active form is read on the next line.
        _entity.EnsureInitialized();
        _entity.GetActiveForm().gameObject.layer = LayerMask.NameToLayer("Destroyable");
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        var damageSource = collider.gameObject.GetDamageSource();
        if (damageSource != null)
        {
            // The damage is credited to the source's faction, and its direction points from the
            // collider toward this object's center.
            DamageUtils.Hurt(
                DamageUtils.GetFactionSource(damageSource.GetFaction()),
                _entity,
                new Damage(contactDamage, AttackRangeType.Melee),
                GetCenter() - collider.GetPosition(),
                true,
                true,
                true
                );
        }
    }
}
