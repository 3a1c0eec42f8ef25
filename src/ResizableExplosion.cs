/*
 * An explosion whose collider is sized and offset at Init. A pooled instance that is reused resets
 * to unit size and zero offset until Init sets it again.
 */
using UnityEngine;

public class ResizableExplosion : Explosion {

	#region Unity Methods

	public override void OnPop(bool isNew) {
		base.OnPop(isNew);

		if (!isNew)
			SetColliderBounds(Vector2.one, Vector2.zero);
	}
	#endregion

	#region Events

	public void Init(Vector2 position, Vector2 size, Vector2 colliderOffset = new Vector2()) {
		base.Init(position);
		SetColliderBounds(size, colliderOffset);
	}

	private void SetColliderBounds(Vector2 size, Vector2 colliderOffset) {
		_collider.SetSize(size);
		_collider.offset = colliderOffset;
	}
	#endregion
}
