using UnityEngine;

/// <summary>
/// A substructure is used to split a parent structure into multiple sections that are e.g. climbable, have different properties,
/// or have different 2D sorting.
/// </summary>
public class SubStructure : BaseStructure, IDamageable {
    /// <summary>
    /// Health, faction and damage are all forwarded to the parent AI entity, so it must exist above
    /// this object.
    /// </summary>
    private AIEntity _parent;

    protected override void Initialize() {
        base.Initialize();
        _parent = GetComponentInParent<AIEntity>();
    }

    public FactionEnum GetFaction() {
        return _parent.GetFaction();
    }

    public bool IsFriendlyFireEnabled() {
        return _parent.IsFriendlyFireEnabled();
    }

    /// <summary>
    /// Never counts as an objective itself, even when the parent does.
    /// </summary>
    public bool IsObjective() {
        return false;
    }

    public int GetHealth() {
        return _parent.GetHealth();
    }

    public override void ReduceHealth(int damage, IDamageSource source) {
        _parent.ReduceHealth(damage, source);
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true,
        bool popNumbers = true) {
        _parent.OnIncomingDamage(result, source, react, popNumbers);    
    }
}
