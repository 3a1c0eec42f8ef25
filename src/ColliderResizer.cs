/*
 * Once at initialization, resizes a sibling BoxCollider2D and/or CapsuleCollider2D to the bounds
 * the Resizer base has computed; either collider may be absent.
 */
using UnityEngine;

public class ColliderResizer : Resizer
{
	private BoxCollider2D _boxCollider;
	private CapsuleCollider2D _capsuleCollider;

	protected override void Initialize()
	{
		base.Initialize();
		
		_boxCollider = GetComponent<BoxCollider2D>(false);
		_capsuleCollider = GetComponent<CapsuleCollider2D>(false);

		if (_boxCollider != null)
		{
			_boxCollider.size = Resize(_boxCollider.size);
		}
		if (_capsuleCollider != null)
		{
			_capsuleCollider.size = Resize(_capsuleCollider.size);
		}
	}
}
