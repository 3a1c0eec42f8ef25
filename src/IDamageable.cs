/// <summary>
/// Receives damage. A damageable can also have projectiles attached to it.
/// </summary>
public interface IDamageable : IAttachable {
    FactionEnum GetFaction();
    TargetTypeEnum GetTargetType();
    int GetHealth();
    bool IsObjective();
    bool IsInvulnerable();
    bool IsDirectlyDamageable();
    bool IsFriendlyFireEnabled();
    VulnerabilityStrength GetVulnerability(VulnerabilityType type);
    float GetAttackStrength(int damage, VulnerabilityType type);
    /// <summary>
    /// Returns nothing, so any adjustment must be made on the damage object that is passed in.
    /// </summary>
    void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly);
    void ReduceHealth(int damage, IDamageSource source);
    void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true);
}
