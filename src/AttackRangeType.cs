/// <summary>
/// Kinds of attack delivery, from melee and projectiles to area effects.
/// </summary>
public enum AttackRangeType {
    Unknown,

    Melee,
    Projectile,
    Explosion,
    Beam,
    Debuff,
    Impact,
    Environment,
    ResonantProjectile,
    AntiPilot,
    AoE,
    Pushback
}
