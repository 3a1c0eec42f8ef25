/*
 * Bounds whose width and height are whole tile counts drawn once at initialization and centered on
 * the current position. Helpers cap or test heights and widths in world units.
 */
using UnityEngine;

public class RandomTileBounder : BaseBounder
{
	public float tileSize = 1.6f;
	
	public int minHeight;
	public int maxHeight;
	
	public int minWidth;
	public int maxWidth;

	private Bounds _bounds;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		_bounds.size = tileSize*new Vector2(RandomUtils.RangeNoRepeat(minWidth, maxWidth, false), RandomUtils.RangeNoRepeat(minHeight, maxHeight, false));
	}

	public override Bounds GetBounds()
	{
		EnsureInitialized();
		
		_bounds.center = transform.position;
		return _bounds;
	}

	public void SetMaxHeight(float max)
	{
		// For example, a max of 5 with tileSize 1.6 allows 3 tiles. This only affects the bounds
		// if it runs before Initialize draws the size.
		int maxTile = (int) (max/tileSize);
		minHeight = Mathf.Min(minHeight, maxTile);
		maxHeight = Mathf.Min(maxHeight, maxTile);
	}
	
	public bool IsValidWidth(float width)
	{
		// Inclusive range, checked in world units rather than tiles.
		return minWidth*tileSize <= width && maxWidth*tileSize >= width;
	}
	
	public bool IsValidHeight(float height)
	{
		return minHeight*tileSize <= height && maxHeight*tileSize >= height;
	}
}
