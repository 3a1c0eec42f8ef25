/// <summary>
/// A whole entity (actor or building), as opposed to one of its parts.
/// </summary>
public interface IEntity : ITarget {
    EntityEnum GetEntityType();
    PhysicalState GetState();
    CanAttackEnum CanAttack();
    bool IsElite();
    bool IsBoss();
}
