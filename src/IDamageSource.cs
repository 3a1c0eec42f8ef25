/*
 * A damage dealer that gives its faction, center, facing and elite flag, can link to a parent
 * source, and can adjust outgoing damage.
 */
using UnityEngine;

public interface IDamageSource: IComponent {
    Vector2 GetCenter();
    FactionEnum GetFaction();
    IDamageSource GetParentDamageSource(bool traverseSubEntities = false);
    bool IsElite();
    bool IsFacingRight();
    void AdjustOutgoingDamage(ActualDamage damage, IDamageable target);
    void OnOutgoingDamage(DamageResult result, IDamageable target);
}
