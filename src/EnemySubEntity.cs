/*
 * Implements an enemy part attached beneath a parent entity, tying its health, damage, debuffs and
 * attacks to that parent. Spawn locates the parent and adds this part's max health to it, damage
 * taken is passed on, and the part dies once the parent does.
 */
using UnityEngine;

public class EnemySubEntity : EnemyEntity {
    private IEntity _parent;

    public override void Spawn(SpawnCauseEnum cause) {
        // The search starts at transform.parent, so this entity's own components are never
        // returned.
        _parent = transform.parent.GetComponentInParent<IEntity>();
        // Runs before base.Spawn, so the parent's health pool grows by this part's full max
        // health.
        _parent.AddMaxHealth(GetMaxHealth());
        
        base.Spawn(cause);
    }
    
    protected new void FixedUpdate() {
        // Checked each physics step: a living part is killed once its parent's health reaches
        // zero.
        if (GetHealth() > 0 && _parent.GetHealth() <= 0) {
            InstantKill();
        }
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true) {
        base.OnIncomingDamage(result, source, react, popNumbers);
        
        // The effective damage taken here is also applied to the parent.
        DamageUtils.TransferDamage(source, _parent, result.effectiveDamageAmount);
    }
    
    public override VulnerabilityStrength GetVulnerability(VulnerabilityType type) {
        VulnerabilityStrength vulnerability = base.GetVulnerability(type);
        
        if (type == VulnerabilityType.Debuff && vulnerability == VulnerabilityStrength.Normal && _parent.IsObjective()) {
            // Parts of an objective parent downgrade normal debuff vulnerability to Resistent.
            vulnerability = VulnerabilityStrength.Resistent;
        }
        
        return vulnerability;
    }
    
    public override AttackTokenType GetAttackTokenType() {
        return DamageUtils.GetAttackTokenType(_parent);
    }
    
    public override CanAttackEnum CanAttack() {
        CanAttackEnum canAttack = base.CanAttack();
        if (canAttack == CanAttackEnum.Enabled) {
            // An enabled part still defers to the parent, so it attacks only when the parent can.
            canAttack = _parent.CanAttack();
        }
        return canAttack;
    }
    
    public override bool IsSubEntity() {
        return true;
    }
    
    public override IDamageSource GetParentDamageSource(bool traverseSubEntities = false) {
        return traverseSubEntities ? (IDamageSource) _parent : base.GetParentDamageSource();
    }
    
    public override bool IsFriendlyFireEnabled() {
        return _parent.IsObjective() && IsMindControlled();
    }
}
