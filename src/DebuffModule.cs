/*
 * Passive module that adds its debuff prefab to outgoing damage when the attack's range type is
 * enabled. Melee attacks use their own flag, while beam, explosion, projectile and resonant
 * projectile attacks share the ranged flag. The prefab is preloaded into the pool in large
 * quantity.
 */
using UnityEngine;

public class DebuffModule : PassiveModule {
    public bool applyOnMeleeAttacks;
    public bool applyOnRangedAttacks;

    public BaseDebuff debuffPrefab;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);

        debuffPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
    }

    public override void AddDebuffs(ActualDamage damage, AttackRangeType rangeType) {
        base.AddDebuffs(damage, rangeType);

        if (IsMatchingAttackRange(rangeType)) {
            damage.AddDebuff(debuffPrefab);
        }
    }

    private bool IsMatchingAttackRange(AttackRangeType rangeType) {
        bool isMatchingAttackRange = false;

        // Any range type not listed keeps false and never receives the debuff.
        switch (rangeType) {
            case AttackRangeType.Melee:
                isMatchingAttackRange = applyOnMeleeAttacks;
                break;
            case AttackRangeType.Beam:
            case AttackRangeType.Explosion:
            case AttackRangeType.Projectile:
            case AttackRangeType.ResonantProjectile:
                isMatchingAttackRange = applyOnRangedAttacks;
                break;
        }

        return isMatchingAttackRange;
    }
}
