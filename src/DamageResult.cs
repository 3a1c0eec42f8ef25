/*
 * Works out the outcome of one hit at construction: the amount for the target's type, that amount
 * capped at remaining health, the resulting effect and, when react is true, hit stop flags,
 * knockback and hitstun. Attack strength is taken from the uncapped amount, so overkill still
 * pushes harder.
 */
using UnityEngine;

public class DamageResult
{
	public int uncappedDamageAmount;

	public int effectiveDamageAmount;

	public IDamageSource source;

	public AttackRangeType rangeType;

	public DamageEffectEnum effect;

	public Vector2 knockbackVelocity = Vector2.zero;

	public float hitstunDuration;

	public bool attackerHitStop;

	public bool defenderHitStop;

	public DamageResult(ActualDamage damage, IDamageSource source, IDamageable target, Vector2 direction, bool react)
	{
		this.source = source;
		uncappedDamageAmount = damage.GetDamage(target.GetTargetType());
		// With 25 health left, a 30-point hit gives effective 25 and Destroyed; with 50 health it
		// gives 30 and Damaged; an amount of 0 or less gives NoDamage.
		effectiveDamageAmount = Mathf.Min(uncappedDamageAmount, target.GetHealth());
		rangeType = damage.rangeType;
		if (effectiveDamageAmount <= 0)
		{
			effect = DamageEffectEnum.NoDamage;
		}
		else if (target.GetHealth() <= effectiveDamageAmount)
		{
			effect = DamageEffectEnum.Destroyed;
		}
		else
		{
			effect = DamageEffectEnum.Damaged;
		}
		if (react)
		{
			float attackStrength = target.GetAttackStrength(uncappedDamageAmount, VulnerabilityType.Stun);
			CalculateHitStop(attackStrength);
			// Knockback is flipped when the hit travels left, or when it has no horizontal part
			// and the target faces right.
			bool flipX = direction.x < 0f || (direction.x == 0f && target.IsFacingRight());
			knockbackVelocity = CalculateKnockback(damage, target, flipX);
			hitstunDuration = DamageConstants.KnockbackToHitStun.Convert(knockbackVelocity.magnitude);
		}
	}

	private void CalculateHitStop(float attackStrength)
	{
		switch (rangeType)
		{
		case AttackRangeType.Melee:
		case AttackRangeType.Beam:
			attackerHitStop = true;
			defenderHitStop = true;
			break;
		default:
			attackerHitStop = false;
			// Ranged and other hits never stop the attacker; the defender stops only above
			// strength 0.1.
			defenderHitStop = attackStrength > DamageConstants.MinAttackStrengthForRangedHitStop;
			break;
		}
	}

	private Vector2 CalculateKnockback(ActualDamage damage, IDamageable target, bool flipX)
	{
		Vector2 vector = Vector2.zero;
		float attackStrength = target.GetAttackStrength(uncappedDamageAmount, VulnerabilityType.Knockback);
		if (attackStrength > DamageConstants.MinAttackStrengthForKnockback)
		{
			// Strength 0.5 gives (15, 20) × 0.5 = (7.5, 10); strength 0.25 or less leaves the
			// vector at zero.
			vector = PhysicsConstants.MaxKnockback * attackStrength;
		}
		// Immune targets and MultiplyByStrength keep the scaled vector; other behaviours combine
		// it with the damage's own knockback.
		if (damage.knockbackBehaviour != VelocityAdjustmentEnum.MultiplyByStrength && target.GetVulnerability(VulnerabilityType.Knockback) != VulnerabilityStrength.Immune)
		{
			vector = PhysicsUtils.AdjustVelocity(damage.knockbackBehaviour, vector, damage.knockback);
		}
		return vector.FlipIfNeeded(flipX);
	}

	public override string ToString()
	{
		return $"[DamageResult: uncap amount = {uncappedDamageAmount}; effective amount = {effectiveDamageAmount}; effect = {effect}; knockback velocity = {knockbackVelocity}; hitstun duration = {hitstunDuration}]";
	}
}
