/*
 * A lock-on mark that stays as long as any pursuer tracks the target. Pursuers join through
 * AddPursuer and leave through RemovePursuer, and the debuff removes itself for a Dependency
 * reason once the last pursuer leaves. The list is cleared in OnPop so that reused pooled
 * instances start empty.
 */
using System.Collections.Generic;

public class LockOnDebuff : BaseDebuff
{
    private List<IPoolObject> _pursuers = new List<IPoolObject>();

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        _pursuers.Clear();
    }

    public void AddPursuer(IPoolObject pursuer)
    {
        _pursuers.Add(pursuer);
    }

    public void RemovePursuer(IPoolObject pursuer)
    {
        _pursuers.Remove(pursuer);

        // Also triggers when a pursuer that was never added is removed from an empty list.
        if (_pursuers.Count == 0)
        {
            Remove(RemoveReasonEnum.Dependency);
        }
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.LockOn;
    }
}
