/*
 * Bounds measured in whole tiles from difficulty-dependent counts, sized once at initialization
 * and re-centered on the object on every call.
 */
using UnityEngine;

public class DifficultyTileBounder : BaseBounder
{
	public float tileSize = 1.6f;
	public DiffInt width;
	public DiffInt height;

	private Bounds _bounds;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		// For example, width 5 and height 2 with tileSize 1.6 give a size of 8 by 3.2.
		_bounds.size = tileSize*new Vector2((int) width, (int) height);
	}

	public override Bounds GetBounds()
	{
		EnsureInitialized();
		
		_bounds.center = transform.position;
		return _bounds;
	}
}
