/*
 * Shared screen-shake tuning values, with the maximum shake distance given separately for the x
 * and y axes.
 */
using UnityEngine;

public static class ScreenShakeConstants
{
	public const float ScreenShakeDampingFactor = 0.95f;

	public const float MinScreenShake = 0.05f;

	public static readonly Vector2 MaxScreenShakeDistance = new Vector2(1f, 1f);

	public const float CrumbleScreenShake = 0.2f;

	public const float ExplosionDamageToScreenShakeRatio = 0.01f;
}
