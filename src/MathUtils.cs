/*
 * Small numeric and vector helpers for waves, per-axis interpolation, sign handling, anchor
 * points, random rounding and even spacing.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class MathUtils
{
	private static Vector3[] _corners = new Vector3[4];

	/// <summary>
	/// Twice the distance from x/period to the nearest integer: 0 at whole periods, 1 at half
	/// periods; x 0.25 with period 1 gives 0.5.
	/// </summary>
	public static float TriangleWave(float x, float period)
	{
		float partialPeriod = x / period;
		return 2f * Mathf.Abs(partialPeriod - Mathf.Floor(partialPeriod + 0.5f));
	}

	public static Vector2 Lerp(Vector2 min, Vector2 max, Vector2 factor)
	{
		return new Vector2(Mathf.LerpUnclamped(min.x, max.x, factor.x), Mathf.LerpUnclamped(min.y, max.y, factor.y));
	}

	/// <summary>
	/// Mathf.Sign returns 1 for zero, so only negative components of signs flip source.
	/// </summary>
	public static Vector3 FlipSigns(Vector3 source, Vector3 signs)
	{
		Vector3 result = source;
		result.x *= Mathf.Sign(signs.x);
		result.y *= Mathf.Sign(signs.y);
		result.z *= Mathf.Sign(signs.z);
		return result;
	}

	public static Vector2 GetLongest(Vector2 a, Vector2 b)
	{
		return a.sqrMagnitude > b.sqrMagnitude ? a : b;
	}

	/// <summary>
	/// Locked because every call shares the _corners buffer; world corners 0 and 2 are bottom-left
	/// and top-right, so anchor (0.5, 0.5) is the centre.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static Vector2 GetAnchoredPosition(this RectTransform rect, Vector2 anchor)
	{
		rect.GetWorldCorners(_corners);
		return Lerp(_corners[0], _corners[2], anchor);
	}

	public static Vector2 GetAnchoredPosition(this Bounds bounds, Vector2 anchor)
	{
		return Lerp(bounds.min, bounds.max, anchor);
	}

	/// <summary>
	/// Rounds up with probability equal to the fractional part: 2.3 gives 3 about 30% of the time,
	/// otherwise 2.
	/// </summary>
	public static int CollapseFloat(this float value)
	{
		int value_floor = Mathf.FloorToInt(value);
		value -= value_floor;
		if (UnityEngine.Random.value < value)
		{
			value_floor++;
		}
		return value_floor;
	}

	public static int DivideCeil(int numerator, int denominator)
	{
		return Mathf.CeilToInt((float)numerator / (float)denominator);
	}

	/// <summary>
	/// Centres indices 0..maxIndex on zero: maxIndex 2 with separation 1 gives -1, 0 and 1.
	/// </summary>
	public static float GetDistributedOffset(int index, int maxIndex, float separation)
	{
		return separation * (index - (float)maxIndex / 2f);
	}
}
