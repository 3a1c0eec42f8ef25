/// <summary>
/// A damage-over-time debuff that also scales every other incoming damage on its target by
/// incomingDamageFactor. At its default of 1, that damage is unchanged.
/// </summary>
public class PoisonDebuff : DamageOverTimeDebuff
{
    public float incomingDamageFactor = 1;
        
    public override DebuffType GetDebuffType()
    {
        return DebuffType.Poison;
    }

    public override void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
    {
        base.AdjustIncomingDamage(damage, source, directly);

        damage.Amplify(incomingDamageFactor);
    }
}
