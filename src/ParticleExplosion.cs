/*
 * Sizes an explosion's collider and its particle visual together. Init sets the collider bounds
 * through the base class, then offsets and scales the particle emitter shape and sets the burst
 * count from the area. Sorting and material calls are forwarded to the particle wrapper.
 */
using UnityEngine;

public class ParticleExplosion : ResizableExplosion {

	#region  Attributes

	[Tooltip("Particles spawned per square unit of explosion surface.")]
	public float particleDensity = 3f;

	public ParticleSystemWrapper particleWrapper;

	#endregion

	#region Unity Methods

	public override void OnPop(bool isNew) {
		base.OnPop(isNew);

		// A reused pooled instance resets its visual to unit size with no offset until Init is
		// called again.
		if (!isNew)
			SetVisualBounds(Vector2.one, Vector2.zero);
	}
	#endregion

	#region Events

	public void Init(Vector2 position, Vector2 size, Vector2 colliderOffset = new Vector2(), Vector2 visualOffset = new Vector2()) {
		base.Init(position, size, colliderOffset);
		SetVisualBounds(size, visualOffset);
	}

	private void SetVisualBounds(Vector2 size, Vector2 visualOffset) {
		particleWrapper.SetPosition(visualOffset);
		particleWrapper.SetScale(size);
		// A 2 x 3 explosion at density 3 bursts 18 particles. The int cast truncates, so 0.5 x 0.5
		// gives 0.75, which becomes 0.
		particleWrapper.Burst((int)(size.x * size.y * particleDensity));
	}

	#endregion

	#region Z and Visibility

	public override void SetZ(Renderer reference, int zOffset = 0) {
		particleWrapper.SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
	}

	public override void SetZ(int sortingLayerID, int sortingOrder) {
		particleWrapper.SetZ(sortingLayerID, sortingOrder);
	}

	public override Renderer GetReferenceRenderer() {
		// Initialization runs first because particleWrapper may be read before this object's own
		// setup has run.
		EnsureInitialized();
		return particleWrapper.GetReferenceRenderer();
	}

	public override void SetMaterial(Material material) {
		particleWrapper.SetMaterial(material);
	}

	#endregion
}
