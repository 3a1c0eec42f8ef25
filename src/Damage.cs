/*
 * Serializable damage description with separate amounts for ordinary targets, structures and
 * resonance, plus knockback settings and debuff prefabs.
 */
using System;
using UnityEngine;

[Serializable]
public class Damage
{
	public int defaultDamage;

	public int structureDamage;

	public int resonantDamage;

	public AttackRangeType rangeType;

	public Vector2 knockback = Vector2.zero;

	/// <summary>
	/// Starts empty rather than null, so loops over it run zero times.
	/// </summary>
	public BaseDebuff[] debuffPrefabs = new BaseDebuff[0];

	public VelocityAdjustmentEnum knockbackBehaviour;

	public Damage(int defaultDamage, int structureDamage, int resonantDamage, AttackRangeType rangeType)
	{
		this.defaultDamage = defaultDamage;
		this.structureDamage = structureDamage;
		this.resonantDamage = resonantDamage;
		this.rangeType = rangeType;
	}

	/// <summary>
	/// Uses the one amount for both default and structure damage, with 0 resonant damage.
	/// </summary>
	public Damage(int damage, AttackRangeType rangeType)
		: this(damage, damage, 0, rangeType)
	{
	}

	public void Preload(PoolManager pool)
	{
		for (int i = 0; i < debuffPrefabs.Length; i++)
		{
			debuffPrefabs[i].EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
		}
	}

	public override string ToString()
	{
		return $"[Dmg: {defaultDamage}/{structureDamage}/{resonantDamage}]";
	}
}
