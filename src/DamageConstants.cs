/*
 * Tuning values for health, shared damage presets, charge gain, hit stop and the converters that
 * map damage or speed to attack strength, knockback and damage. The Damage presets are public
 * static fields, not readonly, so reassigning or editing one affects every later user; the
 * ActualDamage copy constructor copies their fields, so amplifying or blocking that copy leaves
 * the preset unchanged.
 */
using UnityEngine;

public static class DamageConstants
{
	public const int HealthPerHeartFragment = 10;

	public const int FragmentsPerHeart = 4;

	/// <summary>
	/// Equals HealthPerHeartFragment × FragmentsPerHeart, that is 10 × 4.
	/// </summary>
	public const int HealthPerHeart = 40;

	public const int HealthRestoredOnVictory = 0;

	public const float ReissueMechaFullness = 0.34f;

	/// <summary>
	/// The two-argument Damage constructor sets default and structure damage to the same amount, so
	/// WeakPoint targets take the same amount as all others.
	/// </summary>
	public static Damage LavaStepDamage = new Damage(10, AttackRangeType.Explosion);

	public static Damage SmallExplosionDamage = new Damage(20, AttackRangeType.Explosion);

	public static Damage LargeExplosionDamage = new Damage(40, AttackRangeType.Explosion);

	/// <summary>
	/// Uses GameConstants.BigNumber, so it exceeds any health pool and always yields the Destroyed
	/// effect.
	/// </summary>
	public static Damage LethalDamage = new Damage(GameConstants.BigNumber, AttackRangeType.Explosion);

	public static Damage DamageToEnemiesOnContinue = new Damage(50, AttackRangeType.Unknown);

	/// <summary>
	/// Ultimate and eject charge share the same 1000 ceiling.
	/// </summary>
	public const float MaxUltimateCharge = 1000f;

	public const float MaxEjectCharge = 1000f;

	public const float UltimateChargeMultiplierFromIncomingDamage = 1f;

	/// <summary>
	/// Bullet and Other map to 0, so only actors and weak points count here, with actors worth
	/// twice as much as weak points.
	/// </summary>
	public static MyDictionary<TargetTypeEnum, float> ChargeMultiplierFromHitting = new MyDictionary<TargetTypeEnum, float>
	{
		{
			TargetTypeEnum.Actor,
			0.2f
		},
		{
			TargetTypeEnum.WeakPoint,
			0.1f
		},
		{
			TargetTypeEnum.Bullet,
			0f
		},
		{
			TargetTypeEnum.Other,
			0f
		}
	};

	/// <summary>
	/// Destroying an actor is worth 20, ten times a weak point's 2.
	/// </summary>
	public static MyDictionary<TargetTypeEnum, float> ChargeFromDestroying = new MyDictionary<TargetTypeEnum, float>
	{
		{
			TargetTypeEnum.Actor,
			20f
		},
		{
			TargetTypeEnum.WeakPoint,
			2f
		},
		{
			TargetTypeEnum.Bullet,
			0f
		},
		{
			TargetTypeEnum.Other,
			0f
		}
	};

	public static readonly Vector2 HitStopVibrationMaxDistance = new Vector2(0.3f, 0f);

	public const float HitStopVibrationPeriod = 0.03f;

	public static readonly FloatConverter DamageToAttackStrength_Player = new FloatConverter(0.01f, 0f, 0.3f, 1f);

	public static readonly FloatConverter DamageToAttackStrength_VeryWeak = new FloatConverter(0.035f, 0f, 0f, 1f);

	public static readonly FloatConverter DamageToAttackStrength_Weak = new FloatConverter(0.025f, 0f, 0f, 1f);

	public static readonly FloatConverter DamageToAttackStrength_Normal = new FloatConverter(0.015f, 0f, 0f, 1f);

	public static readonly FloatConverter DamageToAttackStrength_Resistent = new FloatConverter(0.01f, 0f, 0f, 1f);

	public static readonly FloatConverter DamageToAttackStrength_VeryResistent = new FloatConverter(0.005f, 0f, 0f, 1f);

	public static readonly FloatConverter KillingBlowStrengthConverter = new FloatConverter(1.3f, 0f, 0.5f, float.MaxValue);

	/// <summary>
	/// The knockback threshold used by DamageResult.CalculateKnockback.
	/// </summary>
	public const float MinAttackStrengthForKnockback = 0.25f;

	/// <summary>
	/// DamageResult passes the knockback speed through this to get the hitstun duration.
	/// </summary>
	public static readonly FloatConverter KnockbackToHitStun = new FloatConverter(0.05f, 0f, 0f, 0.8f);

	/// <summary>
	/// The defender hit stop threshold used by DamageResult.CalculateHitStop.
	/// </summary>
	public const float MinAttackStrengthForRangedHitStop = 0.1f;

	public const float FreezeDamageMultiplier = 1.5f;

	public static readonly IntConverter StompDamageConverter = new IntConverter(3f, -10f, 5, 150);

	public static readonly IntConverter LandingShockwaveDamageConverter = new IntConverter(0.4f, -5f, 0, 20);

	public const int StompDamageRoundStep = 5;

	public const float SpeedToDamage_Actors = 2f;

	public const float SpeedToDamage_Structures = 3f;

	public const int MinCollisionDamage = 10;

	public const int MaxPlayerImpactDamage = 10;

	public const int DebugHotkeyDamage = 40;
}
