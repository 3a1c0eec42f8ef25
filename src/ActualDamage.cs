/*
 * Mutable per-hit copy of a Damage that can be scaled and given extra debuffs, then used to pick
 * the amount for a target type and apply its debuffs. The copy constructor and Initialize take
 * over every field from the source, so changes to an ActualDamage leave the configured Damage
 * untouched.
 */
using System;
using UnityEngine;

[Serializable]
public class ActualDamage : Damage
{
	/// <summary>
	/// Shared instance whose amounts are all zero, so GetDamage returns 0 for every target type.
	/// </summary>
	public static readonly ActualDamage NoDamage = new ActualDamage(0, AttackRangeType.Unknown);

	public ActualDamage(int damage, AttackRangeType rangeType)
		: base(damage, rangeType)
	{
	}

	public ActualDamage(int defaultDamage, int structureDamage, int resonantDamage, AttackRangeType rangeType)
		: base(defaultDamage, structureDamage, resonantDamage, rangeType)
	{
	}

	public ActualDamage(Damage other)
		: base(other.defaultDamage, other.structureDamage, other.resonantDamage, other.rangeType)
	{
		Initialize(other);
	}

	public void Initialize(Damage other)
	{
		defaultDamage = other.defaultDamage;
		structureDamage = other.structureDamage;
		resonantDamage = other.resonantDamage;
		rangeType = other.rangeType;
		knockbackBehaviour = other.knockbackBehaviour;
		knockback = other.knockback;
		// When the sizes differ the array is cloned; when they match, elements are copied into the
		// existing array, so this instance never holds the source's array.
		if (debuffPrefabs.Length != other.debuffPrefabs.Length)
		{
			debuffPrefabs = (BaseDebuff[])other.debuffPrefabs.Clone();
			return;
		}
		for (int i = 0; i < debuffPrefabs.Length; i++)
		{
			debuffPrefabs[i] = other.debuffPrefabs[i];
		}
	}

	public void AddDebuff(BaseDebuff debuff)
	{
		BaseDebuff[] array = new BaseDebuff[debuffPrefabs.Length + 1];
		for (int i = 0; i < debuffPrefabs.Length; i++)
		{
			array[i] = debuffPrefabs[i];
		}
		array[array.Length - 1] = debuff;
		debuffPrefabs = array;
	}

	public int GetDamage(TargetTypeEnum targetType)
	{
		// Only WeakPoint targets use structureDamage; all other types use defaultDamage, and
		// resonantDamage is never returned here.
		if (!TargetTypeEnum.WeakPoint.Equals(targetType))
		{
			return defaultDamage;
		}
		return structureDamage;
	}

	public void ApplyDebuffs(IDamageSource attacker, IDamageable damageable)
	{
		// Damageables that are not ITarget receive no debuffs.
		if (damageable is ITarget)
		{
			ITarget target = (ITarget)damageable;
			for (int i = 0; i < debuffPrefabs.Length; i++)
			{
				debuffPrefabs[i].CopyAndApply(attacker, target);
			}
		}
	}

	public void Amplify(float factor)
	{
		// The cast truncates toward zero: 15 scaled by 1.5 gives 22.5, which is stored as 22.
		defaultDamage = (int)((float)defaultDamage * factor);
		structureDamage = (int)((float)structureDamage * factor);
		resonantDamage = (int)((float)resonantDamage * factor);
	}
}
