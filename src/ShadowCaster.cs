using UnityEngine;

/// <summary>
/// Pops a shadow from the pool on initialisation and toggles it along with this object.
/// </summary>
public class ShadowCaster : SafeBehaviour {

	public bool castShadows = true;
	public bool alignShadowsToHills = false;

	protected Collider2D _collider;

	private ActorShadow _shadow;

	protected override void Initialize() {
		base.Initialize();

		_collider = this.GetComponent<Collider2D>();
		if (castShadows) {
			// Only pops the shadow when castShadows is set; OnEnable and OnDisable guard on the
			// same flag, so toggling it after Initialize leaves them without a shadow.
			_shadow = Managers.Pool.PopFromPool(Managers.Effects.actorShadowPrefab, null, false, false);
			_shadow.SetCaster(this, alignShadowsToHills);
		}
	}

	public Bounds GetBounds() {
		EnsureInitialized();
		return _collider.GetGlobalBounds();
	}

	private void OnEnable() {
		if (castShadows) {
			StartCoroutine(TimeUtils.DoAfterFrames(() => {
				_shadow.SetGameObjectActive(true);
			}, 1));		// I have no idea why, but the shadow will not be correctly positioned if we do this on the same frame
		}
	}

	virtual protected void OnDisable() {
		// Skipped while the scene is closing, and when the shadow is already inactive.
		bool shouldCoCallShadow = castShadows && !GameFlowManager.IsSceneClosing() && _shadow.gameObject.activeInHierarchy;
		if (shouldCoCallShadow) {
			// Runs on the shadow, because coroutines on this object stop once it is disabled.
			_shadow.StartCoroutine(TimeUtils.DoAfterFrames(() => {
				_shadow.SetGameObjectActive(false);
			}, 1));
		}
	}
}
