/*
 * Serves shared visual effects from the object pool. Initialize caches the pool, preferences and
 * world canvas, then preloads the effect prefabs, with larger counts for debris, hit effects,
 * shadows and damage numbers. Each spawn method pops an instance and sets its damage, position,
 * size, facing or depth from a reference renderer. Initialize must run before any spawn method,
 * since they all use the cached pool.
 */
using UnityEngine;

public class EffectsManager : BaseManager {
	[Tooltip("Dust cloud emitter for crumbling buildings, dashes, etc.")]
	public Emitter dustEmitter = null;
	[Tooltip("Effect created when a character jumps.")]
	public ParticleExplosion jumpEffectPrefab = null;
	[Tooltip("(Invisible) explosion that damages structures when an actor lands on the ground.")]
	public ResizableExplosion landingExplosionVsActorsPrefab = null;
	[Tooltip("(Visible) explosion that damages structures when an actor lands on the ground.")]
	public ParticleExplosion landingExplosionVsStructuresPrefab = null;
	[Tooltip("Explosion effect created when a thrown actor hits another or a structure.")]
	public Explosion impactExplosionPrefab = null;
	[Tooltip("Particle effect created when a weak point is damaged.")]
	public DebrisExplosion debrisPrefab = null;
	[Tooltip("Generic shadow for simple elements with sprite renderers.")]
	public SpriteSpawnableShadow spriteShadowPrefab = null;
	[Tooltip("Generic shadow for any actor with a groundable.")]
	public ActorShadow actorShadowPrefab = null;
	[Tooltip("Afterimage for effects like dash, rewind, etc.")]
	public Afterimage afterimagePrefab = null;
	[Tooltip("Fire emitted by jump thrusters.")]
	public PoolObject jumpThrusterFirePrefab = null;
	[Tooltip("Generic shadow for structures.")]
	public StructureShadow structureShadowPrefab = null;
	[Tooltip("Numbers that pop out when something damages something else.")]
	public DamageNumber damageNumberPrefab = null;
	[Tooltip("Generic hit effect for any attack on any actor.")]
	public AudioVisualEffect hitEffectPrefab = null;
	[Tooltip("Generic effect for any blocked attack on any actor.")]
	public AudioVisualEffect guardEffectPrefab = null;

	[Tooltip("Service station for mechas in shop or module scenes.")]
	public PoolObject serviceStationPrefab = null;


	private PoolManager _pool = null;
	private PreferencesManager _preferencesManager = null;
	private WorldCanvas _worldCanvas = null;


	protected override void Initialize() {
		base.Initialize();

		_pool = Managers.Pool;
		_preferencesManager = Managers.Preferences;
		_worldCanvas = Managers.WorldCanvas;

		dustEmitter.EnsurePreloaded(_pool);
		jumpEffectPrefab.EnsurePreloaded(_pool);
		landingExplosionVsActorsPrefab.EnsurePreloaded(_pool);
		landingExplosionVsStructuresPrefab.EnsurePreloaded(_pool);
		impactExplosionPrefab.EnsurePreloaded(_pool);
		debrisPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
		hitEffectPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
		guardEffectPrefab.EnsurePreloaded(_pool);
		actorShadowPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
		structureShadowPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
		spriteShadowPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
		damageNumberPrefab.EnsurePreloaded(_pool, GameConstants.LargePreloadAmount);
		afterimagePrefab.EnsurePreloaded(_pool);
		jumpThrusterFirePrefab.EnsurePreloaded(_pool);
	}


	/// <summary>
	/// Skipped entirely when the player has damage numbers turned off; the number is parented to
	/// the world canvas.
	/// </summary>
	public void PopDamageNumber(int damage, Vector2 position, Color color) {
		if (_preferencesManager.AreDamageNumbersEnabled()) {
			var damageNumber = _pool.PopFromPool(damageNumberPrefab, _worldCanvas.transform, true, true);
			if (damageNumber != null) {
				damageNumber.PopOut(damage, position, color);
			}
		}
	}


	/// <summary>
	/// The hit and guard effects are popped with no parent and placed only by Init's position.
	/// </summary>
	public void HitEffect(Vector2 position) {
		var hitEffect = _pool.PopFromPool(hitEffectPrefab, null, true, true);
		if (hitEffect != null) {
			hitEffect.Init(position);
		}
	}


	public void GuardEffect(Vector2 position, bool facingRight) {
		var guardEffect = _pool.PopFromPool(guardEffectPrefab, null, true, true);
		if (guardEffect != null) {
			guardEffect.Init(position);
			guardEffect.SetFacingRight(facingRight);
		}
	}


	/// <summary>
	/// Default fills the collider offset argument, and only visualOffset shifts the effect.
	/// </summary>
	public void JumpEffect(SpriteRenderer reference, Vector2 position, Vector2 visualOffset, Vector2 size) {
		var effect = _pool.PopFromPool(jumpEffectPrefab, null, true, true);
		effect.Init(position, size, default, visualOffset);
		effect.SetZ(reference);
	}


	/// <summary>
	/// Uses the structures prefab; LandingShockwave uses the actors prefab.
	/// </summary>
	public void LandingExplosion(ActualDamage damage, IDamageSource damageSource, SpriteRenderer reference, Vector2 position, Vector2 visualOffset, Vector2 colliderOffset, Vector2 size) {
		var explosion = _pool.PopFromPool(landingExplosionVsStructuresPrefab, null, true, true);
		explosion.SetDamage(damage, damageSource);
		explosion.Init(position, size, colliderOffset, visualOffset);
		explosion.SetZ(reference);
	}


	public void LandingShockwave(ActualDamage damage, IDamageSource damageSource, Vector2 position, Vector2 colliderOffset, Vector2 size) {
		var shockwave = _pool.PopFromPool(landingExplosionVsActorsPrefab, null, true, true);
		shockwave.SetDamage(damage, damageSource);
		shockwave.Init(position, size, colliderOffset);
	}


	public void ImpactExplosion(ActualDamage damage, IDamageSource damageSource, SpriteRenderer reference, Vector2 position) {
		var explosion = _pool.PopFromPool(impactExplosionPrefab, null, true, true);
		if (explosion != null) {
			explosion.SetDamage(damage, damageSource);
			explosion.Init(position);
			explosion.SetZ(reference);
		}
	}


	/// <summary>
	/// Matches by shader rather than by material and keeps the last match, returning null if none
	/// match. Unity's renderer.materials gives the renderer's own material instances, so edits to
	/// the result affect only this renderer.
	/// </summary>
	public Material GetMaterial(SpriteRenderer renderer, Material materialPrefab) {
		Material result = null;
		for (int i = 0; i < renderer.materials.Length; ++i) {
			if (renderer.materials[i].shader.Equals(materialPrefab.shader)) {
				result = renderer.materials[i];
			}
		}
		return result;
	}


	public Afterimage CreateAfterimage(Sprite sprite, Vector2 position, bool facingRight, SpriteRenderer referenceRenderer, int zOffset) {
		return CreateAfterimage(sprite, position, facingRight, referenceRenderer, zOffset, Colors.DarkBlue, Colors.Blue);
	}


	/// <summary>
	/// Also copies the reference renderer's rotation, so the afterimage matches a tilted sprite.
	/// </summary>
	public Afterimage CreateAfterimage(Sprite sprite, Vector2 position, bool facingRight, SpriteRenderer referenceRenderer, int zOffset, Color startColor, Color endColor) {
		var afterimage = _pool.PopFromPool(afterimagePrefab, null, true, true);
		afterimage.SetColors(startColor, endColor);
		afterimage.SetPosition(position);
		afterimage.SetSprite(sprite);
		afterimage.SetFacingRight(facingRight);
		afterimage.SetZ(referenceRenderer, zOffset);
		afterimage.transform.SetRotation(referenceRenderer.transform.GetRotation());
		return afterimage;
	}
}
