/*
 * Spawns a removal effect at the object's center, with matching sorting, when it is removed while
 * active and the reason is anything but Returned. Preloading also preloads the effect prefab.
 */
using UnityEngine;

public class Shatterable : PoolObject {

	public PoolObject removeEffectPrefab;

	protected override void Preload(PoolManager pool, int instances = -1) {
		base.Preload(pool, instances);

		if (removeEffectPrefab != null) {
			// The effect gets the same instance count as this object.
			removeEffectPrefab.EnsurePreloaded(pool, instances);
		}
	}

	public override void Remove(RemoveReasonEnum reason) {
		if (gameObject.activeInHierarchy && removeEffectPrefab != null && reason != RemoveReasonEnum.Returned) {
			PoolObject removeEffect = Managers.Pool.PopFromPool<PoolObject>(removeEffectPrefab, null);
			removeEffect.SetZ(this);
			removeEffect.SetPosition(GetCenter());
		}

		base.Remove(reason);
	}
}
