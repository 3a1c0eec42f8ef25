/*
 * Registers its own collider with the scene components as the ground collider.
 */
using UnityEngine;

public class Ground : PoolObject
{
	protected override void Initialize()
	{
		base.Initialize();

		Managers.SceneComponents.SetGroundCollider(GetComponent<Collider2D>());
	}
}
