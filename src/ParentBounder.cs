/*
 * Bounds derived from the nearest Spawnable at or above the parent: the anchors pick a
 * sub-rectangle of the spawnable's bounds, which is then shifted by offset and shrunk by padding.
 */
using UnityEngine;

public class ParentBounder : BaseBounder
{
	public Vector2 minAnchor = Vector2.zero;
	public Vector2 maxAnchor = Vector2.one;

	public Vector2 offset;
	public Vector2 padding;

	private Spawnable _spawnable;

	protected override void Initialize()
	{
		base.Initialize();
		
		// The search starts at the parent, so this object must have one.
		_spawnable = transform.parent.GetComponentInParent<Spawnable>();
	}

	public override Bounds GetBounds()
	{
		EnsureInitialized();
		
		Bounds spawnBounds = _spawnable.GetBounds();
		Bounds bounds = new Bounds();
		bounds.SetMinMax(spawnBounds.GetAnchoredPosition(minAnchor), spawnBounds.GetAnchoredPosition(maxAnchor));
		bounds.center += (Vector3) offset;
		// Padding is subtracted from the extents, so each side moves in by the full padding value.
		bounds.extents -= (Vector3) padding;

		bounds.extents = bounds.extents.EnsurePositive();
		return bounds;
	}
}
