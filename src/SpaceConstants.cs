/*
 * Shared screen and world-space sizes, distances and Z-ordering steps.
 */
using UnityEngine;

public static class SpaceConstants
{
	public const int PixelsPerUnit = 10;

	/// <summary>
	/// Reciprocal of PixelsPerUnit: 1 / 10.
	/// </summary>
	public const float UnitsPerPixel = 0.1f;

	/// <summary>
	/// The Vector3 converts implicitly to a Vector2, keeping 480 by 270.
	/// </summary>
	public static readonly Vector2 NativeResolution = new Vector3(480f, 270f);

	public const float ObjectiveEscapeCameraMargin = 5f;

	public static float CloseRangeDistance = 10f;

	public static float FarRangeDistance = 20f;

	public static readonly Vector2 VeryFarAway = new Vector2(5.368709E+08f, 5.368709E+08f);

	/// <summary>
	/// Unity's Bounds takes a centre and a size, so this box is centred at VeryFarAway with a size
	/// of half that vector.
	/// </summary>
	public static readonly Bounds VeryFarAwayBounds = new Bounds(VeryFarAway, VeryFarAway / 2f);

	public const float SceneHeight = 33f;

	public const float UndergroundMargin = 3f;

	public const float BaseZ = 30f;

	public const float ZPerSortingLayer = -1f;

	public const float ZPerSortingOrder = 0.01f;

	public const float ComparisonZMargin = 0.001f;

	public const float MaxRandomZOffset = 0.0001f;
}
