/*
 * Bounds of a fixed size, centered on the object's current position each time GetBounds is called.
 */
using UnityEngine;

public class FixedSizeBounder : BaseBounder
{
	public Vector2 size;

	private Bounds _bounds;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		_bounds = new Bounds(Vector3.zero, size);
	}

	public override Bounds GetBounds()
	{
		EnsureInitialized();
		
		_bounds.center = transform.position;
		return _bounds;
	}
}
