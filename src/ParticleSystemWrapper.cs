/*
 * Wraps a ParticleSystem and its renderer. At init it caches the module handles and records the
 * default emission rate, bursts and shape Y rotation, so emission can be switched off and back on,
 * and the shape mirrored, without losing the authored values. Particle start size is derived from
 * the tile size of the material's texture sheet. Other methods move, scale and re-burst the
 * emitter shape and set sorting and material on the renderer.
 */
using UnityEngine;

public class ParticleSystemWrapper : SafeBehaviour {

	#region Constants

	private const int MaxBursts = 8;

	#endregion

	#region Inner Variables

	private ParticleSystem _system;

	private ParticleSystem.MainModule _main;

	private ParticleSystemRenderer _particleRenderer;

	private ParticleSystem.EmissionModule _emission;

	private ParticleSystem.ShapeModule _shape;

	private ParticleSystem.CollisionModule _collision;

	private ParticleSystem.TextureSheetAnimationModule _sheet;

    /// <summary>
    /// Holds up to MaxBursts (8) default bursts; GetBursts fills only as many as the system
    /// defines.
    /// </summary>
    private readonly ParticleSystem.Burst[] _defaultBursts = new ParticleSystem.Burst[MaxBursts];
    private readonly ParticleSystem.Burst[] _noBursts = new ParticleSystem.Burst[0];

    private float _defaultEmissionMultiplier;
    private float _defaultYAngle;

    #endregion

    #region Unity Methods

    protected override void Initialize() {
		_system = GetComponent<ParticleSystem>();
		_particleRenderer = GetComponent<ParticleSystemRenderer>();

		base.Initialize();

		// ParticleSystem modules are handles, so setting properties on these cached copies changes
		// the live system.
		_main = _system.main;
		_emission = _system.emission;
		_shape = _system.shape;
		_collision = _system.collision;
		_sheet = _system.textureSheetAnimation;

		SetParticleSize();

		_defaultEmissionMultiplier = _emission.rateOverTimeMultiplier;
		_emission.GetBursts(_defaultBursts);
		_defaultYAngle = _shape.rotation.y;
	}

	private void SetParticleSize() {
		Texture mainTexture = _particleRenderer.material.GetMainTexture();
		// Integer division on the pixel sizes: a 64 x 32 texture split into 2 x 1 tiles gives 32 x
		// 32 pixels per particle, and start size becomes 32 * UnitsPerPixel. A non-square result
		// is logged, and the x value is used.
		Vector2 particleSize = new Vector2(mainTexture.width / _sheet.numTilesX, mainTexture.height / _sheet.numTilesY);

		if (particleSize.x != particleSize.y)
			Log.Err("Non-square particle size for " + name + ": " + particleSize);

		_main.startSize = new ParticleSystem.MinMaxCurve(particleSize.x * SpaceConstants.UnitsPerPixel);

		// Reset prewarm system in case it has one (prewarm doesn't respond when changes are done at runtime)
		if (_main.prewarm) {
			_system.Stop();
			_system.Play();
		}
	}

	#endregion

	#region Public Methods

	public void SetEmission(bool emit) {
		EnsureInitialized();

		// Turning emission off sets the rate to 0 and clears the bursts; turning it back on
		// restores the values captured in Initialize.
		_emission.rateOverTimeMultiplier = emit ? _defaultEmissionMultiplier : 0;
		_emission.SetBursts(emit ? _defaultBursts : _noBursts);
	}

	public override void SetZ(int sortingLayerID, int sortingOrder) {
		base.SetZ(sortingLayerID, sortingOrder);
		_particleRenderer.SetZ(sortingLayerID, sortingOrder);
	}

	public override void SetZ(Renderer reference, int zOffset) {
		base.SetZ(reference, zOffset);
		_particleRenderer.SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
	}

	public void Emit(int amount) {
		_system.Emit(amount);
	}

	public void SetFlipped(bool flipped) {
		Vector3 angles = _shape.rotation;
		// The angle is always computed from the stored default, so repeated calls don't compound;
		// a default of 30 becomes -30 when flipped.
		angles.y = _defaultYAngle * (flipped ? -1 : 1);
		_shape.rotation = angles;
	}

	public void SetCollisionPlane(int index, Transform plane) {
		_collision.SetPlane(index, plane);
	}

	public override Renderer GetReferenceRenderer() {
		EnsureInitialized();
		
		return _particleRenderer;
	}

	public override Material GetMaterial() {
		return _particleRenderer.material;
	}

	public override void SetMaterial(Material material) {
		_particleRenderer.material = material;
	}

	public void SetScale(Vector2 scale) {
		_shape.scale = scale;
	}

	public override void SetPosition(Vector2 position) {
		// This moves the emitter shape, not the GameObject's transform.
		_shape.position = position;
	}

	public void Burst(int particleAmount) {
		// Only burst 0's count changes and its other settings are kept, so the system needs at
		// least one burst.
		ParticleSystem.Burst baseBurst = _emission.GetBurst(0);
		baseBurst.count = particleAmount;
		_emission.SetBurst(0, baseBurst);
	}

	public void Clear() {
		EnsureInitialized();
		_system.Clear(true);
	}

	public void SetParent(Parent parent) {
		// The sprite renderer is rebound only for sprite-shaped emitters.
		if (_shape.shapeType == ParticleSystemShapeType.SpriteRenderer) {
			_shape.spriteRenderer = parent.GetComponentInParent<SpriteRenderer>();
		}
	}
    #endregion
}
