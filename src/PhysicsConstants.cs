/*
 * Shared physics tuning for gravity, velocity caps, friction, knockback, bouncing, crouching,
 * water behaviour and flyer clearances, mostly as constants and FloatConverter mappings.
 */
using UnityEngine;

public static class PhysicsConstants
{
	public const float GravityAcceleration = 9.8f;

	public const float JumpInertia = 0.5f;

	public static readonly Vector2 MaxVelocity = new Vector2(100f, 100f);

	public static readonly Vector2 IngravidDamping = new Vector2(2f, 10f);

	public static readonly FloatConverter SpeedFrictionDamping = new FloatConverter(7.5f, 15f, float.MinValue, float.MaxValue);

	public const float ShieldedFrictionFactor = 0.3f;

	public const float MinPlayerGrip = 0.05f;

	public const float MinEnemyGrip = 0.2f;

	public const float MinTerrainStompSpeed = 10f;

	public static readonly FloatConverter SpeedToExplosionSizeConverter = new FloatConverter(0.05f, 0f, 0.5f, 2f);

	public static readonly FloatConverter SpeedToExplosionSizeConverter_Pilot = new FloatConverter(0.02f, 0f, 0.2f, 1f);

	/// <summary>
	/// DamageResult scales this by attack strength for base knockback, so strength 0.5 gives (7.5,
	/// 10). It is static but neither const nor readonly, so an assignment changes all later
	/// knockback.
	/// </summary>
	public static Vector2 MaxKnockback = new Vector2(15f, 20f);

	public static readonly FloatConverter LandingShockwaveKnockbackConverter = new FloatConverter(0.4f, 0f, 0f, 20f);

	public static Vector2 LandingShockwaveReach = new Vector2(2f, 0f);

	/// <summary>
	/// The held factor is above 1 and the unheld factor below 1.
	/// </summary>
	public const float BounceFactor_ButtonHeld = 1.2f;

	public const float BounceFactor_ButtonNotHeld = 0.8f;

	public const float MinCrouchDuration = 0.3f;

	public static readonly FloatConverter SpeedToCrouchDurationConverter_Calsatia = new FloatConverter(0.012f, 0f, 0f, 1.5f);

	public static readonly FloatConverter SpeedToCrouchDurationConverter_Pilot = new FloatConverter(0.025f, 0f, 0f, 1.5f);

	public static readonly FloatConverter SpeedToCrouchDurationConverter_Enemy = new FloatConverter(0.025f, 0f, 0.5f, 2.5f);

	public const float PetrifiedGravityFactor = 2f;

	public const float UnderwaterGravityMultiplier = 0.2f;

	public const float MinReflectedProjectileSpeed = 20f;

	public const float MinSplashSpeed = 5f;

	public const float MaxUnderwaterSpeed = 15f;

	/// <summary>
	/// Submersion limits rise from 0.2 for the surface through 0.5 and 0.75 for burning to 0.95 for
	/// lethal.
	/// </summary>
	public const float SubmersionLimit_UnderwaterPhysics = 0.5f;

	public const float SubmersionLimit_Flying = 0.5f;

	public const float SubmersionLimit_Surface = 0.2f;

	public const float SubmersionLimit_Underwater = 0.5f;

	public const float SubmersionLimit_Burning = 0.75f;

	public const float SubmersionLimit_Lethal = 0.95f;

	public const float MinAttachDistance_Actor = 1f;

	/// <summary>
	/// Flyers keep 5 units of clearance over ground and water but only 1.5 over hills.
	/// </summary>
	public const float FlyerGroundClearance = 5f;

	public const float FlyerHillClearance = 1.5f;

	public const float FlyerWaterClearance = 5f;

	public const float MaxFlyerGroundDistance = 16f;

	public const float UnderwaterGroundClearance = 1.5f;

	public const float UnderwaterSurfaceClearance = 1.5f;
}
