/// <summary>
/// Puts the target under the control of the attacker's root entity: Apply records that entity as
/// the master and marks the target as mind-controlled, and Remove clears the mark only if the
/// target is still active.
/// </summary>
public class MindControlDebuff : BaseDebuff
{
    private IEntity _master;

    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);

        _master = attacker.GetRootEntity();
        target.SetMindControlled(true, _master);
    }
    
    public override void Remove(RemoveReasonEnum reason)
    {
        if (_target.IsActive())
        {
            _target.SetMindControlled(false, null);
        }

        base.Remove(reason);
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.MindControl;
    }
}
