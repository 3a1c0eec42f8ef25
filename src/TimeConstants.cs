/// <summary>
/// Timing values for input buffering, invulnerability, hit stop, flashes, respawn and transitions,
/// plus InvulTimes pairs that give separate unblinking and blinking durations.
/// </summary>
public static class TimeConstants
{
	/// <summary>
	/// Holds two durations in public mutable fields, so changing a field on one of the shared
	/// instances below affects every user of it.
	/// </summary>
	public class InvulTimes
	{
		public float unblinking;

		public float blinking;

		public InvulTimes(float unblinking, float blinking)
		{
			this.unblinking = unblinking;
			this.blinking = blinking;
		}
	}

	public const float InputBufferLength = 0.2f;

	public const float StageIntroDuration = 2.5f;

	public const float ShapeshiftInvulnerabilityTime = 0.1f;

	public const float PlayerHitInvulTime = 1.5f;

	/// <summary>
	/// Attacker hit stop shrinks with the target: 0.2 against actors, 0.08 against weak points and
	/// 0.05 against bullets.
	/// </summary>
	public const float AttackerHitStop_ActorVsActor = 0.2f;

	public const float AttackerHitStop_ActorVsWeakPoint = 0.08f;

	public const float AttackerHitStop_ActorVsBullet = 0.05f;

	public const float AttackerHitStop_Bullet = 0.05f;

	public const float DefenderHitStop_Actor = 0.2f;

	public const float DefenderHitStop_Bullet = 0.1f;

	public const float HitFlashTime = 0.08f;

	public const float ObjectivesEscapedPollTime = 0.2f;

	public const float ExplosionDamagingLifetime = 0.1f;

	public const float MechaReissueTime = 9f;

	public const float TimeBeforeRespawn = 3f;

	public const float TimeBeforeStageTransition = 0.5f;

	/// <summary>
	/// A stage count rather than a time, stored as an int.
	/// </summary>
	public const int StagesPerSkyChange = 5;

	public const float MinTimeBetwenSplashes = 0.5f;

	public const float WarpAfterimageDuration = 0.5f;

	public static readonly InvulTimes CalsatiaPostIntroInvulTimes = new InvulTimes(1.4f, 3f);

	/// <summary>
	/// The pilot intro and post-ultimate pairs have no unblinking part.
	/// </summary>
	public static readonly InvulTimes PilotPostIntroInvulTimes = new InvulTimes(0f, 3f);

	public static readonly InvulTimes DeliveryCapsuleInvulTimes = new InvulTimes(0.1f, 3f);

	public static readonly InvulTimes PostUltimateInvulTimes = new InvulTimes(0f, 2f);

	public static readonly InvulTimes EjectOrRideInvulTimes = new InvulTimes(0.8f, 3f);

	public static readonly InvulTimes EnemySoldierEjectInvulTimes = new InvulTimes(0f, 1f);

	public static readonly InvulTimes UltimateEjectInvulTimes = new InvulTimes(0.8f, 1f);

	/// <summary>
	/// Static but not const, so it can be changed at run time.
	/// </summary>
	public static float FullScreenFilterTransitionTime = 0.1f;
}
