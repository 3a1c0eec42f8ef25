using UnityEngine;

/// <summary>
/// Anchor to the root actor.
/// </summary>
public class AnchorToActor : Anchor {

	[Tooltip("Weapon prefabs to be anchored here.")]
	public PoolObject[] objectsToAnchorPrefabs;

	private BaseActor _actor;

	protected override void Preload(PoolManager pool, int instances = -1) {
		for (int i = 0; i < objectsToAnchorPrefabs.Length; i++) {
			objectsToAnchorPrefabs[i].EnsurePreloaded(pool, instances);
		}
	}

	protected override void Initialize() {
		base.Initialize();
		_actor = GetComponentInParent<BaseActor>();
		// Subscribes to the actor's spawn event; weapons are rebuilt on every spawn.
		_actor.onSpawn += OnActorSpawn;
	}

	private void OnActorSpawn(SpawnCauseEnum cause) {
		// Clears first so a respawned pooled actor doesn't collect duplicate weapons.
		ClearObjects(RemoveReasonEnum.Reinitialization);
		foreach (PoolObject poolObject in objectsToAnchorPrefabs) {
			AddObject(poolObject);
		}

		// Refreshes sprite renderers so the newly parented weapons are included.
		_actor.RefreshSpriteRenderers();
	}
}
