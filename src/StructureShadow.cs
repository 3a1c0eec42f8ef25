/*
 * A rectangular shadow under a structure. AttachTo links the caster and fixes the size parameters,
 * and SetBaseY sets the line the shadow hangs from. Each Update removes the shadow once the caster
 * is inactive, or recomputes it when the caster's bounds change.
 */
using UnityEngine;

public class StructureShadow : PoolObject
{
	//	Reference to the parent structure
	private BoundedSpawnable _shadowCaster;

	//	Size and disposal of the shadow
	private Vector2 _baseSize;
	private Vector2 _sizeRatio;
	private float _baseY;
	
	//	Last bounds processed
	private Bounds _lastShadowCasterBounds;

	public void AttachTo(BoundedSpawnable shadowCaster, Vector2 baseSize, Vector2 sizeRatio)
	{
		_shadowCaster = shadowCaster;
		_baseSize = baseSize;
		_sizeRatio = sizeRatio;
		
		SetZ(shadowCaster, StructureConstants.ShadowZOffset);
	}
	
	private void Update()
	{
		if (!_shadowCaster.IsActive())
		{
			Remove(RemoveReasonEnum.Dependency);
			return;
		}
		
		Bounds casterBounds = _shadowCaster.GetBounds();

		if (casterBounds != _lastShadowCasterBounds)
		{
			UpdateSizeAndPosition(casterBounds);
		}
	}

	public void SetBaseY(float baseY)
	{
		_baseY = baseY;
		// Changing the base doesn't change the caster's bounds, so Update wouldn't notice it; the
		// shadow is recomputed right here.
		UpdateSizeAndPosition(_shadowCaster.GetBounds());
	}

	private void UpdateSizeAndPosition(Bounds casterBounds)
	{
		// For example, a 4 by 6 caster with ratio (1, 0.2) gives 4 by 1.2, so the center sits 0.6
		// below baseY before baseSize is added to the size.
		Vector2 size = _sizeRatio*(Vector2)casterBounds.extents*2f;

		if (size.y <= 0)
		{
			_renderer.enabled = false;
		}
		else
		{
			Vector2 position = new Vector2(casterBounds.center.x, _baseY);
			position.y -= size.y/2f;
			size += _baseSize;

			_renderer.size = size;
			SetPosition(position);
		}
		
		// Remembered so that Update skips frames where the bounds are unchanged.
		_lastShadowCasterBounds = casterBounds;
	}
}
