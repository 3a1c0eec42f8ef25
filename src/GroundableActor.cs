using System;
using System.Collections;
using UnityEngine;


/**
 * A helper class that provides some default physical functionality to anything airborne.
 * Defined reactions to collisions and state changes, etc..
 **/
public abstract class GroundableActor : BaseActor {

	// =================================
	// INSTANCE PROPERTIES
	// =================================

	// The fixed animation speed of animations while standing
	private const float StandingAnimationSpeed = 1f;

	// The horizontal distribution of landing explosions will never be less than this size
	private const float StompExplosionMinWidth = 1f;

	// The vertical distribution of landing explosions
	private const float StompExplosionHeight = 1.5f;

	// How fast sliding slows down
	private const float SlidingFactorDecay = 2f;

	// How slow ground deceleration needs to be to trigger a slide
	private const float MinSlideFactor = 0.1f;

	// How much dust is emitted while sliding (times sliding factor)
	private const float SlidingDustEmission = 50f;

	// Downward landing speed above which landing reactions are performed
	private const float LandingReactionThreshold = 10f;


	// Converts landing impact speed to volume
	private static readonly FloatConverter SpeedToLandingSoundVolumeConverter =
		new FloatConverter(0.04f, -0.5f, 0.3f, 1f);

	// Converts landing impact speed to pitch
	private static readonly FloatConverter SpeedToLandingSoundPitchConverter =
		new FloatConverter(-0.02f, 1.5f, 0.5f, 1.5f);

	// The sprite anchor for stomp explosions
	private static readonly Vector2 StompExplosionSpriteOffset = new Vector2(0f, -0.5f);

	// The collider anchor for stomp explosions
	private static readonly Vector2 StompExplosionColliderOffset = new Vector2(0f, -1f);

	// Converts deceleration to slide strength
	private static readonly FloatConverter DecelerationToSlideConverter = new FloatConverter(1f, 0f, 0f, 1f);


	// Handles of other objects
	protected Groundable _groundable; // Handles collisions with the ground

	// Emissions from this actor
	private Emitter _dustEmitter;

	// Whether this actor is currently sliding
	private float _slideFactor;

	// The sound played while sliding
	private PoolAudioSource _slidingAudioSource;

	// Optional animator parameters
	private bool _hasCrouchAnimParam;


	// =================================
	// GENERAL METHODS
	// =================================

	protected override void Initialize() {
		base.Initialize();

		// Create dust emitter
		_dustEmitter = _pool.PopFromPool(_effectsManager.dustEmitter, null, true, true);
		// Starts silent; emission rises only while a slide factor is set.
		_dustEmitter.SetEmissionRate(0f);
		_dustEmitter.SetZ(_renderer, -1);
		_dustEmitter.name = "Dust Emitter (" + name + ")";

		// Get handles
		_groundable = GetComponentInChildren<Groundable>(false);
		if (_groundable != null) {
			_groundable.SetPhysicsMaterial(Managers.Physics.groundableActorMaterial);
			// Only hooked when a groundable exists; every other groundable call below assumes it
			// is present, except the ones that null-check it.
			_groundable.onGroundedChange += OnGroundedStateChanged;
		}
	}


	// Called when the groundable get grounded or stops being grounded
	// @param	grounded	Whether this has landed on the ground (or left it)
	private void OnGroundedStateChanged(bool grounded, bool react) {
		UpdateGroundedAnimationState();
		if (!grounded) {
			// Leaving the ground resets gravity to point down, so any gravity direction set while
			// grounded does not carry into the air.
			SetGravityDirection(Vector2.down);
		}

		// Landing reaction
		if (grounded && react) {
			float downwardSpeed = _groundable.GetLandingVelocity().y;
			// Only falls faster than 10 units per second trigger sound, explosion, shockwave and
			// crouch; gentle landings still update the animator above.
			if (downwardSpeed > LandingReactionThreshold) {
				LandOnGround(downwardSpeed);
			}
		}
	}


	// Updates animation tags based on ground state
	public void UpdateGroundedAnimationState() {
		if (_groundable != null && _animator.isActiveAndEnabled) {
			_animator.SetBool("Grounded", _groundable.IsGrounded());
		}
	}


	// Called when this is enabled
	protected override void OnEnable() {
		base.OnEnable();

		// Prepare dust emitter
		_dustEmitter.SetPosition(Vector2.zero);

		// Get optional animator parameters
		_hasCrouchAnimParam = _animator.HasAnimationParameter("Crouch");
	}


	// Called when this is disabled
	protected virtual void OnDisable() {

		// Deactivate dust emitter
		if (_dustEmitter != null) {
			_dustEmitter.SetEmissionRate(0f);
		}

		// Stop sliding
		if (_slideFactor > 0f) {
			// Stopping by clip and object, not by the stored source, also ends a slide sound whose
			// source reference was lost.
			_audioManager.Stop(_audioManager.slideSound, gameObject);
			_slideFactor = 0f;
		}
	}


	/**
	 * Sets whether the colliders of this are enabled, including the groundable.
	 * @param	enabled	Whether the colliders are enabled
	 **/
	public override void EnableColliders(bool enabled) {
		base.EnableColliders(enabled);
		EnableGroundable(enabled);
	}


	/**
	 * Sets whether this object can be grounded.
	 * @param	enabled	Whether this may be grounded
	 **/
	public void EnableGroundable(bool enabled) {

		// Unground ground visits
		if (_groundable != null) {
			if (!enabled && IsGrounded()) {
				// Ungrounds before the groundable object is deactivated, so the grounded-change
				// event still runs and the animator sees "Grounded" go false.
				_groundable.SetGrounded(false, false, true);
			}

			// Disable groundable
			_groundable.SetGameObjectActive(enabled);
		}
	}


	/**
	 * @return	Whether this is grounded
	 **/
	public override bool IsGrounded() {
		return _groundable != null && _groundable.IsGrounded();
	}


	/**
	 * Sets whether this is currently grounded.
	 * @param	grounded			Whether this is currently grounded
	 * @param	onDropDownPlatform	Whether this is currently on a drop-down platform
	 * @param	react				Whether to perform game reactions for landing on the ground
	 **/
	public void SetGrounded(bool grounded, bool onDropDownPlatform = false, bool react = true) {
		// Skips calls that would not change state, so the landing reaction never fires twice for
		// one landing.
		if (_groundable != null && _groundable.IsGrounded() != grounded) {
			_groundable.SetGrounded(grounded, onDropDownPlatform, react);
		}
	}


	/**
	 * @return	The groundable that handles the collisions of this with solid ground
	 **/
	public Groundable GetGroundable() {
		return _groundable;
	}


	/**
	 * @return	World space bounds of the collisions with solid ground, in relative coordinates
	 **/
	public Bounds GetGroundableBounds() {
		Bounds bounds = _groundable == null ? GetBounds() : _groundable.GetBounds();
		// Shifts the world bounds to be relative to this actor's position.
		bounds.center -= (Vector3)GetPosition();
		return bounds;
	}


	/**
	 * @return	World space offset of the contact point with solid ground, in relative coordinates
	 **/
	public Vector2 GetGroundableOffset() {
		return GetGroundableBounds().Bottom();
	}


	/**
	 * Checks whether this is currently standing on a drop-down platform.
	 * @return	Whether this is currently standing on a drop-down platform
	 **/
	public bool IsOnDropDownPlatform() {
		return _groundable != null && _groundable.IsOnDropDownPlatform();
	}


	/**
	 * Adjusts this after landing on the ground.
	 * @param	speed	Fall speed before landing
	**/
	public virtual void LandOnGround(float speed) {

		// Play landing impact sound
		if (landingSound != null) {
			PoolAudioSource landingSource = _audioManager.Play(landingSound, gameObject);
			if (landingSource != null) {
				landingSource.SetVolume(SpeedToLandingSoundVolumeConverter.Convert(speed));
				landingSource.SetPitch(SpeedToLandingSoundPitchConverter.Convert(speed));
			}
		}

		// Create landing damage explosion
		ActualDamage stompDamage = GetStompDamage(speed);
		// The stomp explosion keeps its other damage fields but deals no default damage points.
		stompDamage.defaultDamage = 0;
		_effectsManager.LandingExplosion(
			stompDamage, GetDamageSource(), GetSpriteRenderer(), (Vector2)_groundable.GetBounds().center,
			StompExplosionSpriteOffset, StompExplosionColliderOffset,
			GetStompExplosionSize() * GetLandingExplosionSizeFactor(speed)
		);

		// Create landing shockwave
		ActualDamage shockwaveDamage = GetLandingShockwaveDamage(speed);
		// A null shockwave damage means this actor makes no shockwave.
		if (shockwaveDamage != null) {
			_effectsManager.LandingShockwave(
				shockwaveDamage, GetDamageSource(), (Vector2)_groundable.GetBounds().center,
				Vector2.zero, GetStompShockwaveSize() * GetLandingExplosionSizeFactor(speed)
			);
		}

		StartCoroutine(LandCoroutine(speed));
	}


	/**
	 * Handles landing coroutine for crouching and other landing effects.
	 * @param	speed	Fall speed before landing
	 **/
	public IEnumerator LandCoroutine(float speed) {
		float duration = GetLandingCrouchDuration(speed);

		// Crouch after the fall
		if (duration > 0.3f && CanAct(ActionCategory.Crouch)) {
			// Landings whose crouch lasts 0.3 seconds or less skip the crouch entirely.
			yield return CrouchCoroutine(duration);
		}
	}


	/**
	 * Creates a jump effect (such as a boostered double-jump explosion).
	 * @param	jumpSpeed	Upward jump speed
	 **/
	public void SpawnJumpEffect(float jumpSpeed) {
		float multiplier = GetLandingExplosionSizeFactor(jumpSpeed);
		_effectsManager.JumpEffect(
			GetSpriteRenderer(), (Vector2)_groundable.GetBounds().center, StompExplosionSpriteOffset,
			GetStompExplosionSize() * multiplier
		);
	}


	/**
	 * @return	The size of landing damage explosions
	 **/
	private Vector2 GetStompExplosionSize() {
		// Width follows the groundable but never drops below 1; height is fixed at 1.5.
		return new Vector2(Mathf.Max(StompExplosionMinWidth, _groundable.GetBounds().size.x), StompExplosionHeight);
	}


	/**
	 * @return	The size of landing damage shockwaves
	 **/
	private Vector2 GetStompShockwaveSize() {
		return GetStompExplosionSize() + PhysicsConstants.LandingShockwaveReach;
	}


	/**
	 * Damps this actor's ground speed.
	 **/
	public override void DampGroundedSpeed() {
		if (!IsGrounded()) {
			// Airborne actors never slide.
			SetSlideFactor(0f);
		} else {
			if (!IsInHitStop()) {
				// Calculate slide factor
				float slideFactor = _slideFactor.SubstractIgnoreSign(Time.fixedDeltaTime * SlidingFactorDecay);

				// Determine groundSpeedDamping
				float deceleration = GetGroundDeceleration();

				// Increase friction factor due to low time scale
				slideFactor = Mathf.Max(slideFactor, GetSlideFactor(deceleration * Mathf.Min(1f, Time.timeScale)));
				SetSlideFactor(slideFactor);

				// Damp my Groundspeed
				if (deceleration > 0f) {
					Vector2 currentVelocity = GetVelocity();
					float speed = currentVelocity.magnitude;

					// Reduce speed
					speed = speed.SubstractIgnoreSign(deceleration);

					// Rebuild velocity
					currentVelocity = currentVelocity.normalized * speed;
					SetVelocity(currentVelocity, HitStopInteractionEnum.ApplyAfterHitStop);
				}
			}
		}
	}


	/**
	 * @return	receleration from friction when standing still
	 **/
	protected virtual float GetGroundDeceleration() {
		float deceleration = 0f;
		float friction = GetGroundFriction();
		if (!IsMoving() && friction > 0f && !IsState(PhysicalStateEnum.Frictionless)) {
			Vector2 velocity = GetVelocity();
			// Friction only applies when motion is mostly horizontal, so falling or steep motion
			// along a slope is not braked.
			if (velocity.x != 0f && Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)) {
				deceleration = PhysicsUtils.GetFrictionDeceleration(GetVelocity().magnitude, friction);
			}
		}
		return deceleration;
	}


	/**
	 * @return	Friction of the ground
	 **/
	public float GetGroundFriction() {
		float friction = 0f;
		if (IsGrounded()) {
			friction = _groundable.GetGroundFriction();
		}
		return friction;
	}


	/**
	 * Sets the current groundspeed slide factor, which causes sliding-specific
	 * reactions.
	 * @param	factor	New factor for sliding reactions
	 **/
	private void SetSlideFactor(float factor) {
		bool wasSliding = _slideFactor > 0f;
		// Factors of 0.1 or less count as not sliding, which also stops the dust and sound.
		_slideFactor = factor > MinSlideFactor ? factor : 0f;

		if (_slideFactor > 0f) {
			// Particles while sliding
			_dustEmitter.SetEmissionRate(_slideFactor * SlidingDustEmission);
			_dustEmitter.SetBounds(_groundable.GetBounds());

			// Sounds while sliding
			if (!wasSliding) {
				// The sliding sound starts only on the transition into sliding; later calls just
				// retune its volume.
				_slidingAudioSource = _audioManager.Play(_audioManager.slideSound, gameObject, false, true);
			}
			// Volume tracks the slide factor, so the sound fades out as the slide decays.
			_slidingAudioSource.SetVolume(_slideFactor);
		} else {
			if (wasSliding) {
				StopSliding();
			}
		}
	}


	/**
	 * Ends sliding-specific reactions.
	 **/
	private void StopSliding() {
		_slideFactor = 0f;

		// Stop dust-particle emission when not sliding
		_dustEmitter.SetEmissionRate(0f);

		// Stop sound when not sliding
		_audioManager.Stop(_audioManager.slideSound, gameObject);
	}


	/**
	 * Performs a crouch coroutine, like after landing on the ground, hold the crouch state
	 * for a certain time and then returns to standing, according to the previous velocity.
	 * @param	Duration of this coroutine
	 **/
	private IEnumerator CrouchCoroutine(float duration) {
		if (_animationController != null) {
			// Any running animation is ended before the crouch takes over the actor.
			_animationController.EndAnimation(true);
		}
		StartAction(ActionCategory.Crouch);

		// For animations without 'Crouch' and 'Stand Up' states, just use a normal animation
		if (!_hasCrouchAnimParam) {
			yield return new WaitForSeconds(duration);
		} else {
			// Start crouching
			_animator.SetBool("Crouch", true);

			// Wait for an animation frame
			yield return new WaitForEndOfFrame();

			// Any time crouching beyond the first second should happen while holding downwards
			AnimatorStateInfo animationState = _animator.GetCurrentAnimatorStateInfo(0);
			// Inverse of the state speed; a speed of 0 makes this infinite.
			float animationSpeedFactor = 1f / animationState.speed;
			float initialStandTime = animationState.length;
			// With length 0.5 and speed 2, the factor is 0.5, so the stand-up time is 0.5 * 0.5 =
			// 0.25 and the total is 0.75.
			float maxStandingDuration = initialStandTime * animationSpeedFactor;
			float totalStandTime = initialStandTime + maxStandingDuration;

			// If that time is negative, adjust accordingly
			float fullyCrouchedDuration = duration - totalStandTime;
			if (fullyCrouchedDuration < 0f) {
				// Too short for a full crouch and stand-up, so both phases shrink by the same
				// ratio; with the times above and a duration of 0.375, crouching takes 0.25 and
				// standing takes 0.125.
				float crouchDuration = duration * initialStandTime / totalStandTime;
				float standUpDuration = duration * maxStandingDuration / totalStandTime;

				// Crouch, hold direction briefly to crouch
				yield return new WaitForSeconds(crouchDuration);

				// Stand up
				float normalizedTime = GetAnimationNormalizedTime();
				_animator.SetBool("Crouch", false);
				// Stand Up starts at the mirror point of how far the crouch got, so a
				// half-finished crouch begins standing halfway through.
				PlayAnimationState("Stand Up", 1f - normalizedTime);
				yield return new WaitForSeconds(standUpDuration);
			} else {
				// Crouch, hold direction briefly to crouch
				yield return new WaitForSeconds(initialStandTime);

				// Hold crouching
				yield return new WaitForSeconds(fullyCrouchedDuration);

				// Stand up
				_animator.SetBool("Crouch", false);
				PlayAnimationState("Stand Up", 0f);
				yield return new WaitForSeconds(maxStandingDuration);
			}
		}

		// Reached on every path, so the Crouch action is always released when the coroutine runs
		// to the end.
		EndAction();
	}


	/**
	 * Changes to a given animation state.
	 * @param	stateName		Name of the animation state
	 * @param	normalizedTime	Point in the animation to jump to
	 **/
	public void PlayAnimationState(string stateName, float normalizedTime) {
		_animator.Play(stateName, 0, normalizedTime);
	}


	/**
	 * @return	The normalized animation time
	 **/
	public float GetAnimationNormalizedTime() {
		return _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
	}


	/**
	 * @param	landingSpeed	Falling speed before landing
	 * @return	Duration of crouching after landing on the ground
	 **/
	public virtual float GetLandingCrouchDuration(float landingSpeed) {
		return 0f;
	}


	/**
	 * @param	landingSpeed	Falling speed before landing
	 * @return	A multiplier of the landing explosion size
	 **/
	public virtual float GetLandingExplosionSizeFactor(float landingSpeed) {
		return PhysicsConstants.SpeedToExplosionSizeConverter.Convert(landingSpeed);
	}


	/**
	 * @param	deceleration	Deceleration from ground friction at current speed.
	 * @return	Strength of the sliding effect while sliding at a certain deceleration
	 **/
	public float GetSlideFactor(float deceleration) {
		float factor = weightClass.GetSlideEffectStrength();
		if (factor != 0f) {
			// A weight class with zero strength skips the conversion and never slides.
			factor *= DecelerationToSlideConverter.Convert(deceleration);
		}
		return factor;
	}


	/**
	 * Sets the velocity of this from an external knockback effect.
	 * @param	velocity	Knockback velocity
	 **/
	public override void SetKnockbackVelocity(Vector2 velocity) {
		// Knockback lifts the actor off the ground before the velocity is applied, with landing
		// reactions allowed.
		SetGrounded(false, false, true);
		base.SetKnockbackVelocity(velocity);
	}


	/**
	 * @return	Whether this is currently sliding (after an abrupt stop)
	 **/
	public bool IsSliding() {
		return _slideFactor > 0f;
	}
}
