/*
 * Places the pooled sprite for one snippet, centered on the span at the surface height. On hills
 * it is lowered by half the height drop, widened by one unit and rotated to match the surface
 * normal.
 */
using UnityEngine;

public class ShadowSnippetRenderer : PoolObject
{
	private const float ShadowHeight = 1.6f;
	
	public void RenderSnippet(ShadowSnippet snippet, bool alignToHills)
	{
		float width = snippet.maxX - snippet.minX;
		Vector2 size = new Vector2(width, ShadowHeight);
		Vector2 position = new Vector2((snippet.minX + snippet.maxX)/2f, snippet.maxY);
		
		if (alignToHills)
		{
			position += Vector2.down*(snippet.maxY - snippet.GetMinY())/2f;
			size += Vector2.right;
			
			_renderer.transform.SetClampedRotation(-snippet.normal.VectorToAngle360());
		}
		else
		{
			_renderer.transform.ResetRotation();
		}

		_renderer.SetPosition(position);
		_renderer.size = size;
	}
}
