/*
 * Base for fitting an object to the Bounds of a sibling BaseBounder. Initialize caches the bounds
 * and moves the object, and any ScrollingSprite, to the bounds' center on each resized axis.
 * Subclasses call Resize afterwards, because Resize reads the cached bounds.
 */
using UnityEngine;

public abstract class Resizer : SafeBehaviour
{
	public bool resizeX;
	public bool resizeY;
	public bool resizeViaScaling;
	public Vector2 padding;
	
	private Bounds _bounds;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		_bounds = CalculateBounds();
		Vector2 position = CalculatePosition();
		SetPosition(position);

		ScrollingSprite scrollingSprite = GetComponent<ScrollingSprite>(false);
		if (scrollingSprite != null)
		{
			scrollingSprite.SetPosition(position);
		}
	}

	protected virtual Bounds CalculateBounds()
	{
		return GetComponent<BaseBounder>().GetBounds();
	}

	protected virtual Vector2 CalculatePosition()
	{
		Vector2 position = GetPosition();

		if (resizeX)
		{
			position.x = _bounds.center.x;
		}
		if (resizeY)
		{
			position.y = _bounds.center.y;
		}
		
		return position;
	}
	
	protected Vector3 Resize(Vector3 oldSize)
	{
		Vector3 bounds = _bounds.size;
		Vector3 size = oldSize;

		if (resizeX)
		{
			// For example, a bounds width of 10 with padding.x 2 gives a width of 12.
			size.x = bounds.x + padding.x;
		}
		if (resizeY)
		{
			size.y = bounds.y + padding.y;
		}

		if (resizeViaScaling)
		{
			this.ScaleResize((Vector2) oldSize, (Vector2) size);
			// When scaling, the new size is applied through ScaleResize and the old size is
			// returned, so the component's own size is left unchanged.
			size = oldSize;
		}

		return size;
	}
}
