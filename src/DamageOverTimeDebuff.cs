/*
 * The base for debuffs that hurt their target at a fixed period. Apply turns the configured
 * tickDamage into an ActualDamage and schedules the first tick firstTickDelay seconds later.
 * UpdateDebuff deals that damage whenever the scheduled time has passed and then schedules the
 * next tick.
 */
using UnityEngine;

public abstract class DamageOverTimeDebuff : BaseDebuff
{
    public float firstTickDelay;
    public float tickPeriod = 1;
    public Damage tickDamage = new Damage(5, AttackRangeType.Debuff);

    private ActualDamage _tickDamage;
    private float _nextTick;

    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);
        
        _tickDamage = new ActualDamage(tickDamage);
        _nextTick = Time.time + firstTickDelay;
    }

    protected override void UpdateDebuff()
    {
        base.UpdateDebuff();

        if (_nextTick < Time.time)
        {
            DamageUtils.Hurt(this, _target, _tickDamage, Vector2.zero, false, true, true);
            // The next tick is counted from the current time rather than from the missed schedule,
            // so late updates do not catch up. With the defaults this comes to about 5 damage per
            // second.
            _nextTick = Time.time + tickPeriod;
        }
    }
}
