/// <summary>
/// Hooks that change damage coming in or going out, then react once the result is known.
/// </summary>
public interface IDamageAdjuster {
    void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly);
    void AdjustOutgoingDamage(ActualDamage damage, IDamageable target);
    void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true);
    void OnOutgoingDamage(DamageResult result, IDamageable target);
}
