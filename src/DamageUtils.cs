/*
 * Decides whether one damage source may hurt a target and, if so, applies the damage. CanHurt
 * checks self-hits, direct damageability, and same-faction friendly fire, then looks up the static
 * opposing-faction table. Hurt then adds live-health and invulnerability checks and reflects a
 * bullet hit by melee. Otherwise it builds an ActualDamage, lets the source and then the target
 * adjust it, and passes it to ApplyDamage. ApplyDamage lowers health, fires both callbacks,
 * deducts objective health and adds debuffs. Faction-only damage, such as debug or instant kills,
 * goes through one shared SimpleDamageSource per faction, built in the static constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DamageUtils
{
    /// <summary>
    /// Which target factions each attacking faction may hurt; same-faction hits are decided by
    /// friendly fire in CanHurt, not by this table.
    /// </summary>
    static MyDictionary<FactionEnum, List<FactionEnum>> OpposingFactions = new MyDictionary<FactionEnum, List<FactionEnum>>
    {
        [FactionEnum.Players] = new List<FactionEnum>() { FactionEnum.Enemies, FactionEnum.Environment },
        [FactionEnum.Enemies] = new List<FactionEnum>() { FactionEnum.Players, FactionEnum.Environment },
        [FactionEnum.Environment] = new List<FactionEnum>() { FactionEnum.Players, FactionEnum.Enemies }
    };

    static MyDictionary<FactionEnum, List<FactionEnum>> FriendlyFactions = new MyDictionary<FactionEnum, List<FactionEnum>>
    {
        [FactionEnum.Players] = new List<FactionEnum>() { FactionEnum.Players },
        [FactionEnum.Enemies] = new List<FactionEnum>() { FactionEnum.Enemies },
        [FactionEnum.Environment] = new List<FactionEnum>()
    };

    /// <summary>
    /// Filled in the static constructor with one SimpleDamageSource for every value of FactionEnum,
    /// so GetFactionSource has an entry for each faction.
    /// </summary>
    static MyDictionary<FactionEnum, SimpleDamageSource> FactionSources;

    static DamageUtils()
    {
        FactionSources = new MyDictionary<FactionEnum, SimpleDamageSource>();
        foreach (FactionEnum faction in System.Enum.GetValues(typeof(FactionEnum)))
        {
            FactionSources.Add(faction, new SimpleDamageSource(faction));
        }
    }

    /// <summary>
    /// With directly false, the self-hit and IsDirectlyDamageable checks are skipped and only the
    /// faction rules apply. For example, Players hitting Enemies gives false for "same faction",
    /// and OpposingFactions[Players] contains Enemies, so the result is true. Players hitting
    /// Players returns whatever the target's friendly-fire setting says.
    /// </summary>
    public static bool CanHurt(this IDamageSource attacker, IDamageable target, bool directly = true)
    {
        if (attacker == null || target == null)
            return false;

        if (directly)
        {
            if (IsHittingSelf(attacker, target))
                return false;
            if (!target.IsDirectlyDamageable())
                return false;
        }

        FactionEnum attackerFaction = attacker.GetFaction();
        FactionEnum targetFaction = target.GetFaction();

        if (attackerFaction.Equals(targetFaction))
        {
            return target.IsFriendlyFireEnabled();
        }
        return AreOpposingFactions(attackerFaction, targetFaction);
    }

    static bool IsHittingSelf(IDamageSource attacker, IDamageable target)
    {
        bool isHittingSelf = false;
        // Only targets that are also IEntity can count as self-hits; the check compares them with
        // the attacker's root entity.
        IEntity targetEntity = target as IEntity;
        if (targetEntity != null && attacker.GetRootEntity(false) == targetEntity)
        {
            isHittingSelf = true;
            //grandfathered captain falcon exception
            DestructibleBullet attackerBullet = attacker as DestructibleBullet;
            // A reflected DestructibleBullet whose root is the target is let through, so a bullet
            // sent back can hurt the entity that fired it.
            if (attackerBullet != null && attackerBullet.IsReflected())
            {
                isHittingSelf = false;
            }
        }
        return isHittingSelf;
    }

    /// <summary>
    /// Adds the checks that depend on the target's current state: it must have health above zero,
    /// and for direct hits it must not be invulnerable.
    /// </summary>
    static bool CanHurtNow(IDamageSource attacker, IDamageable target, bool directly = true)
    {
        bool canHurt = CanHurt(attacker, target, directly);
        canHurt = canHurt && (target.GetHealth() > 0);
        if (directly)
        {
            canHurt = canHurt && !target.IsInvulnerable();
        }
        return canHurt;
    }

    public static bool AreOpposingFactions(FactionEnum attacker, FactionEnum target)
    {
        return GetOpposingFactions(attacker).Contains(target);
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes every later
    /// AreOpposingFactions result.
    /// </summary>
    public static List<FactionEnum> GetOpposingFactions(FactionEnum faction)
    {
        return OpposingFactions[faction];
    }

    public static List<FactionEnum> GetFriendlyFactions(FactionEnum faction)
    {
        return FriendlyFactions[faction];
    }

    public static IDamageSource GetFactionSource(FactionEnum faction)
    {
        return FactionSources[faction];
    }

    public static DamageResult FactionHurt(FactionEnum faction, IDamageable target, Damage baseDamage,
                                           Vector2 direction, bool react = true, bool popNumbers = true, bool directly = true)
    {
        return Hurt(GetFactionSource(faction), target, baseDamage, direction, react, popNumbers, directly);
    }

    public static void DebugHurt(IDamageable target)
    {
        // Debug damage is marked as an explosion, so it never takes the melee bullet-reflection
        // path in Hurt.
        ActualDamage damage = new ActualDamage(DamageConstants.DebugHotkeyDamage, AttackRangeType.Explosion);
        FactionHurt(FactionEnum.Environment, target, damage, Vector2.left);
    }

    /// <summary>
    /// Returns null when the hit is refused or a bullet reflects it. Otherwise it returns the
    /// DamageResult that was applied.
    /// </summary>
    public static DamageResult Hurt(IDamageSource source, IDamageable target, Damage baseDamage,
        Vector2 direction, bool react = true, bool popNumbers = true, bool directly = true)
    {
        DamageResult result = null;
        // This case is only logged; the damage below still goes ahead.
        if (target is ActionPlayer)
        {
            Log.Err("Dealing damage directly to player; this can lead to missing damage reactions including 'undeath'.");
            //If this happened, possible reddish silhouette because enemy treats it as death and resets color before animation.
            //If this happened, possible animation freeze because enemy treats it as death and stops animator.
        }
        if (CanHurtNow(source, target, directly))
        {
            bool bulletReflected = false;
            //check for reflection
            if ((target is DestructibleBullet) && (baseDamage.rangeType == AttackRangeType.Melee))
            {
                bulletReflected = ((DestructibleBullet)target).TryReflect(source);
            }

            if (!bulletReflected)
            {
                ActualDamage damage = new ActualDamage(baseDamage);
                // The source adjusts first, so the target's incoming adjustment sees the value
                // already changed by the attacker.
                source.AdjustOutgoingDamage(damage, target);
                target.AdjustIncomingDamage(damage, source, directly);

                result = new DamageResult(damage, source, target, direction, react);

                ApplyDamage(source, target, damage, result, react, popNumbers);
            }            
        }
        return result;
    }

    /// <summary>
    /// Skips every CanHurt and CanHurtNow check. It always applies the given amount as non-reacting
    /// explosion damage, with no damage numbers and a zero direction.
    /// </summary>
    public static void TransferDamage(IDamageSource source, ITarget target, int damage)
    {
        ActualDamage actualDamage = new ActualDamage(damage, AttackRangeType.Explosion);
        DamageResult result = new DamageResult(actualDamage, source, target, Vector2.zero, false);
        ApplyDamage(source, target, actualDamage, result, false, false);
    }

    static DamageResult ApplyDamage(IDamageSource source, IDamageable target, ActualDamage actualDamage,
        DamageResult result, bool react, bool popNumbers)
    {
        // A Revived result skips health loss, both callbacks and the objective deduction, but
        // still reaches the debuff step below.
        if (result.effect != DamageEffectEnum.Revived)
        {
            // Health is reduced before the callbacks run, so OnOutgoingDamage and OnIncomingDamage
            // see the target after the hit.
            target.ReduceHealth(result.effectiveDamageAmount, source);
            source.OnOutgoingDamage(result, target);
            target.OnIncomingDamage(result, source, react, popNumbers);

            if (target.IsObjective())
            {
                Managers.Objective.DeductObjectiveHealth(result.effectiveDamageAmount);
            }
        }

        // Debuffs are skipped only when the hit destroyed the target.
        if (result.effect != DamageEffectEnum.Destroyed)
        {
            actualDamage.ApplyDebuffs(source, target);
        }

        return result;
    }

    /// <summary>
    /// Reduce health to 0, including shields, ignoring objective mode and invulerability.
    /// </summary>
    public static DamageResult InstantKill(IDamageable target)
    {
        // Passing directly as false skips the self-hit, direct-damageability and invulnerability
        // checks. The target must still be hurtable by Environment under the faction rules and
        // must have health above zero.
        return FactionHurt(FactionEnum.Environment, target, DamageConstants.LethalDamage,
            Vector2.zero, false, false, false);
    }

    /// <summary>
    /// Boss is checked before elite, so an entity that is both gets Boss. Any entity whose faction
    /// is not player-hostile gets None.
    /// </summary>
    public static AttackTokenType GetAttackTokenType(IEntity entity)
    {
        if (!entity.GetFaction().IsPlayerHostile())
        {
            return AttackTokenType.None;
        }
        if (entity.IsBoss())
        {
            return AttackTokenType.Boss;
        }
        if (entity.IsElite())
        {
            return AttackTokenType.Elite;
        }
        return AttackTokenType.Normal;
    }
}
