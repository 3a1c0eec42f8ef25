/*
 * Turns a target to stone. Apply sets the Petrified state and, for mobile targets, the thrown
 * state with no velocity. Remove finishes the base removal first and clears Petrified only
 * afterwards.
 */
using UnityEngine;

public class PetrificationDebuff : BaseDebuff
{
    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);

        target.SetState(PhysicalStateEnum.Petrified, true);

        if (target.IsMobile())
        {
            target.SetThrown(true, this, Vector2.zero);
        }
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        base.Remove(reason);

        _target.SetState(PhysicalStateEnum.Petrified, false);
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Petrification;
    }
}
