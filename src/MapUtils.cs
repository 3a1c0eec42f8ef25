/*
 * Converts between integer map cells and scene coordinates, one cell spanning 1.6 scene units, and
 * measures grid distances.
 */
using UnityEngine;

public static class MapUtils
{
	private const float MapToSceneFactor = 1.6f;

	public static float MapToSceneX(float x)
	{
		return MapToSceneFactor * x;
	}

	public static float MapToSceneY(float y)
	{
		return MapToSceneFactor * y;
	}

	public static Vector2 MapToScenePosition(Vector2i mapPosition)
	{
		return MapToSceneFactor * (Vector2)mapPosition;
	}

	public static Vector2i SceneToMapPosition(Vector2 scenePosition)
	{
		return (Vector2i)(scenePosition / MapToSceneFactor);
	}

	/// <summary>
	/// Manhattan distance: (1,2) to (4,0) is 3 + 2 = 5.
	/// </summary>
	public static int GetGridDistance(Vector2i a, Vector2i b)
	{
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
	}

	/// <summary>
	/// Invisible disables the renderer; Fogged tints it gray, any other value white.
	/// </summary>
	public static void SetRendererVisibility(this SpriteRenderer renderer, MapVisibilityEnum visibility)
	{
		renderer.enabled = (visibility != MapVisibilityEnum.Invisible);
		renderer.color = (visibility == MapVisibilityEnum.Fogged ? Colors.Gray : Colors.White);
	}
}
