/// <summary>
/// A damage-over-time debuff that lasts only while its target stays submerged: once submersion
/// drops below the lethal limit, it removes itself instead of ticking.
/// </summary>
public class DrowningDebuff : DamageOverTimeDebuff
{
    protected override void UpdateDebuff()
    {
        if (_target.GetSubmersion() < PhysicsConstants.SubmersionLimit_Lethal)
        {
            Remove(RemoveReasonEnum.Destroyed);
        }
        else
        {
            base.UpdateDebuff();
        }
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Drowning;
    }
}
