/// <summary>
/// Outcomes of applying damage: none, damaged, destroyed, or revived.
/// </summary>
public enum DamageEffectEnum {
    NoDamage, Damaged, Destroyed, Revived
}
