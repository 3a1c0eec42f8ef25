/// <summary>
/// Default behaviour shared by entities.
/// </summary>
public static class EntityExtensions
{
    /// <summary>
    /// The token an entity of this faction and rank needs to attack (see DamageUtils.GetAttackTokenType).
    /// </summary>
    public static AttackTokenType GetAttackTokenType_Default(this IEntity entity)
    {
        return DamageUtils.GetAttackTokenType(entity);
    }
}
