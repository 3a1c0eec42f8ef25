/// <summary>
/// Tuning values for elite enemies: a world-tier offset, multipliers for speed, damage and
/// projectiles, and the aura's width and period.
/// </summary>
public static class EliteConstants{
    public const int EliteWorldTierOffset = 3;
    public const float EliteSpeedMultiplier = 1.5f;
    public const float EliteDamageMultiplier = 1.5f;
    public const float EliteProjectileSpeedMultiplier = 1.3f;
    public const float EliteProjectileHomingMultiplier = 1.3f;

    public const int MinAuraWidth = 1;
    public const int MaxAuraWidth = 3;
    public const float AuraPeriod = 0.5f;
}
