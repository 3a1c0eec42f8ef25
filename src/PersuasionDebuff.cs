/*
 * A mind control variant that takes hold only on tougher targets and can kill its target when it
 * ends.
 */
using UnityEngine;

public class PersuasionDebuff : MindControlDebuff
{
    public bool killOnRemoval;

    public override float GetDuration(VulnerabilityStrength targetVulnerability)
    {
        // Only work on enemies that are at least moderately tough
        return targetVulnerability > VulnerabilityStrength.Normal ? base.GetDuration(targetVulnerability) : 0;
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        if (killOnRemoval)
        {
            // The kill happens before the base Remove lifts the mind control.
            _target.InstantKill();
        }

        base.Remove(reason);
    }
}
