/*
 * Bounds covering the part of the stage scene between two anchors, shrunk by padding. They are
 * computed once at initialization and not updated afterwards.
 */
using UnityEngine;

public class LevelBounder : BaseBounder
{
	public Vector2 minAnchor = Vector2.zero;
	public Vector2 maxAnchor = new Vector2(1f, 0f);
	public Vector2 padding = Vector2.zero;

	protected Bounds _bounds;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		_bounds = Managers.StageScene.GetAnchoredBounds(minAnchor, maxAnchor);
		// Size shrinks while the center stays put, so a padding of 2 in x removes 1 from each
		// side.
		_bounds.size -= (Vector3) padding;
	}

	public override Bounds GetBounds()
	{
		EnsureInitialized();
		return _bounds;
	}
}
