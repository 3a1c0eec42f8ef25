/*
 * A Spawnable whose bounds are those of a child SpriteRenderer, or an empty Bounds at the origin
 * if none is found.
 */
using UnityEngine;

public class BoundedSpawnable : Spawnable
{
	protected override void InitializeBounds()
	{
		_renderer = GetComponentInChildren<SpriteRenderer>(false);
	}

	public override Bounds GetBounds()
	{
		EnsureBoundsInitialized();
		return _renderer != null ? _renderer.bounds : new Bounds();
	}
}
