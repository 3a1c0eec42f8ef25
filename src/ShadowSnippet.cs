/*
 * One piece of cast shadow: a horizontal span whose top is at maxY. The surface normal gives the
 * slope and the lower end used on hills.
 */
using UnityEngine;

public class ShadowSnippet
{
	public float maxY;
	public float minX;
	public float maxX;
	public Vector2 normal;

	public float GetWidth()
	{
		return maxX - minX;
	}

	public float GetMinY()
	{
		// For example, width 2 with normal (0.5, 1) has slope 0.5, so minY is maxY minus 1.
		return maxY - GetWidth() * Mathf.Abs(GetSlope());
	}

	public float GetSlope()
	{
		return normal.y == 0f ? float.MaxValue : normal.x / normal.y;
	}

	public override string ToString()
	{
		return string.Format("Shadow Snippet [minX = {0}, maxX = {1}, maxY = {2}]", minX, maxX, maxY);
	}
}
