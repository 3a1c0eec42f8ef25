/*
 * A debuff that deals one large hit when it ends. Remove hurts the target with doomDamage, 250 by
 * default, if the target is still active, and then finishes the removal. Reapply is empty, so
 * reapplying leaves the running debuff unchanged, and GetDuration returns the configured duration
 * whatever the target's vulnerability.
 */
using UnityEngine;

public class DoomDebuff : BaseDebuff
{
    public Damage doomDamage = new Damage(250, AttackRangeType.Debuff);

    public override void Remove(RemoveReasonEnum reason)
    {
        if (_target.IsActive())
        {
            DamageUtils.Hurt(this, _target, new ActualDamage(doomDamage), Vector2.zero, true, true, true);
        }

        base.Remove(reason);
    }

    public override void Reapply()
    {
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Doom;
    }

    public override float GetDuration(VulnerabilityStrength targetVulnerability)
    {
        return duration;
    }
}
