using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/**
 * The form that a player picks to play a stage.
 **/
public class PlayerForm : ThrowableForm {

	// =================================
	// INSTANCE PROPERTIES
	// =================================

	// How far the outer boundary of this is off the actor's eyes. This is for the top part only
	private const float EyeToBoundsTopOffset = 1f;


	[Tooltip("If this is a Calsatia, sound played when it powers on after a pilot hops in.")]
	public AudioClip powerOnSound;

	[Tooltip("Form of this character (humanoid, beast, etc.).")]
	public FormType formType;
	[Tooltip("Shape of the force field projected by this character.")]
	public FieldSize fieldSize;


	// Physical handles
	private PlayerJump _jump;
	private JumpThrusterArray _jumpThrusterArray;

	// Handles of other objects
	private PlayerPaletteSprite _sprite;
	private PlayerFormModuleHandler _moduleHandler;
	private UltimateController _ultimateController;
	protected PlayerEntity _playerEntity; // Gamemode logic

	// Stage entrance
	private IPlayerEntrance _entrance;

	// Utility
	private bool _isStealth;

	private ModuleAnchor _eyeAnchor;


	// =================================
	// GENERAL METHODS
	// =================================

	public override void SetEntity(ActorEntity entity) {
		base.SetEntity(entity);
		// This cast throws if the entity is not a PlayerEntity.
		_playerEntity = (PlayerEntity)entity;
	}


	// Initializer
	protected override void Initialize() {
		base.Initialize();

		tag = "Player";

		// Get handles
		_entrance = GetComponentInChildren<IPlayerEntrance>(false);
		_moduleHandler = GetComponent<PlayerFormModuleHandler>(false);
		if (_moduleHandler != null) {
			// The module handler must be initialized before the eye anchor can be read from it.
			_moduleHandler.EnsureInitialized();
			_eyeAnchor = _moduleHandler.GetAnchor(ModuleAnchorType.Eye);
		}
		_ultimateController = GetComponent<UltimateController>(false);
		_jump = GetComponent<PlayerJump>(false);
		_jumpThrusterArray = GetComponentInChildren<JumpThrusterArray>(false);
		_sprite = GetComponent<PlayerPaletteSprite>();
		// The material comes from the renderer, so both this and its projectiles share its palette
		// material.
		SetMaterial(_renderer.material);
		SetProjectileMaterial(_renderer.material);
	}


	// Called before update
	protected override void Start() {
		base.Start();

		// Update the character's palettes from the player state
		_sprite.SetPalettes(_playerEntity.GetPlayerState());

		// Categorize the team based on its stealth
		if (_moduleHandler != null) {
			// Applies the SensorScramble adjustment to a base of 0, so any positive result marks
			// this form as stealth; it is read once and never updated.
			_isStealth = _moduleHandler.AdjustValue(ModulableValueType.SensorScramble, 0) > 0;
		}
	}


	/**
	 * @return	Whether this form is invisible to AI (radars, targeters)
	 **/
	public override bool IsStealth() {
		return _isStealth;
	}


	/**
	 * @return	The player handler of this form
	 **/
	public PlayerEntity GetPlayerEntity() {
		return _playerEntity;
	}


	/**
	 * @return	How submerged in water this body is
	 **/
	public override float GetSubmersion() {
		float submersion = 0f;
		// While an ultimate runs, this form counts as dry, which also turns off the underwater
		// speed cap.
		if (!IsUltimateInProgress()) {
			submersion = base.GetSubmersion();
		}
		return submersion;
	}


	/**
	 * @param	oldSubmersion	How submerged this was before
	 * @param	newSubmersion	How submerged this will be after
	 * @return	Whether to cap this's speed when submerging more in water
	 **/
	public override bool ShouldCapUnderwaterSpeed(float oldSubmersion, float newSubmersion) {
		return !IsUltimateInProgress() && base.ShouldCapUnderwaterSpeed(oldSubmersion, newSubmersion);
	}


	/**
	 * Handles the coroutine of spawning this character.
	 **/
	public IEnumerator SpawnCoroutine (Vector2 position, SpawnCauseEnum origin) {

		// Perform an effect depending on where the character spawns
		if ((origin == SpawnCauseEnum.Player_PreExisting || origin == SpawnCauseEnum.Player_DebugPreinitialized)
			&& _entrance != null && !_debugManager.GetFlag(DebugFlagEnum.SkipStageIntro)) {
			// Only forms that exist at stage start use the entrance sequence, unless the debug
			// flag skips the intro; spawn invulnerability and the number hint follow on both
			// paths.
			yield return _entrance.EntranceCoroutine(position);
		} else {
			SetPosition(position);
			Spawn(origin);

			if (origin == SpawnCauseEnum.Player_RideCalsatia) {
				// Riding into a Calsatia plays the power-on animation, which locks the form into
				// an uninterruptible action.
				PowerOn();
			}
		}

		// Make this invincible for a pre-defined amount of time
		_playerEntity.StartSpawnInvulnerability(origin);

		// Show player identifier
		_playerEntity.ShowPlayerNumberHint(origin);
	}


	/**
	 * Performs the player's power on animation that can be seen when hopping on a Calsatia.
	 **/
	private void PowerOn() {
		_animator.SetTrigger("Power On");
		StartAction(ActionCategory.Uninterruptible);
		_audioManager.Play(powerOnSound, gameObject);
	}


	/**
	 * Sets the rotation angle of this' jump thruster set.
	 */
	public void SetThrusterRotation(float thrusterRotation) {
		if (_jumpThrusterArray != null) {
			_jumpThrusterArray.SetThrusterRotation(thrusterRotation);
		}
	}


	/**
	 * Adjusts speed factor based on character state.
	 * @return	Adjusted speed factor
	 **/
	public override float GetSpeedFactor() {
		float returnValue = base.GetSpeedFactor();

		// Underwater speed modules only apply once the form is more than half submerged.
		if (GetSubmersion() > PhysicsConstants.SubmersionLimit_Underwater) {
			returnValue = GetModuleHandler().AdjustValue(ModulableValueType.UnderwaterSpeed, returnValue);
		}

		return returnValue;
	}


	/*
	 * @return	The current projectile deflection status
	 */
	public override float GetReflectFactor() {
		// Reflect modules adjust a base of 0, so a form with no reflect modules reflects nothing.
		return GetModuleHandler().AdjustValue(ModulableValueType.Reflect, 0f);
	}


	/**
	 * @param	color	Color of the outline
	 * @param	width	Line width of the outline
	 **/
	public override void SetOutline(Color color, int width) {
		base.SetOutline(color, width);

		// Adjust the ultimate outline
		if (_ultimateController != null) {
			_ultimateController.SetOutline(color, width);
		}
	}


	/**
	 * Retracts this' ultimate projection.
	 **/
	public void RetractUltimate() {
		if (_ultimateController != null) {
			_ultimateController.UltimateRetract();
		}
	}


	/**
	 * @return	The modules assigned to this form
	 **/
	public virtual PlayerFormModuleHandler GetModuleHandler() {
		return _moduleHandler;
	}


	/**
	 * Advances module cooldowns.
	 **/
	public void AdvanceCooldowns(float time) {
		_moduleHandler.AdvanceCooldowns(time);
	}


	/**
	 * Sets module cooldowns to their max time.
	 **/
	public void ResetCooldowns() {
		_moduleHandler.ResetCooldowns();
	}


	/**
	 * @return	Whether this is a player piloting a form
	 **/
	public override bool IsPlayer() {
		return true;
	}


	/**
	 * Performs reactions after transforming into a new form from an older one.
	 * @param	oldForm				Old form being shapeshifted from
	 * @param	animateShapeshift	Whether to play an animation
	 **/
	public override void ShapeshiftFrom(Form oldForm, bool animateShapeshift) {
		base.ShapeshiftFrom(oldForm, animateShapeshift);

		// Make the player briefly invincible after transforming
		_playerEntity.StartInvulnerability(TimeConstants.ShapeshiftInvulnerabilityTime);
		_playerEntity.GetPlayer().OnShapeshift();
	}


	/** 
	 * Handles death coroutine differently for players, including removing them.
	 * @param	Damage result
	 */
	public override IEnumerator DeathCoroutine(DamageResult damageResult) {
		// Velocity is zeroed before the base death sequence, and the object is only disabled after
		// it finishes.
		SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
		yield return base.DeathCoroutine(damageResult);
		SetGameObjectActive(false);
	}


	/**
	 * @return	Whether an ultimate is currently active
	 **/
	public bool IsUltimateInProgress() {
		return IsState(PhysicalStateEnum.Ultimate);
	}


	/**
	 * Reacts to a state change.
	 * @param	state	State of being that changed
	 * @param	enabled	Whether the state has been enabled/applied (or disabled/removed)
	 **/
	protected override void OnStateChanged(PhysicalStateEnum state, bool enabled) {
		base.OnStateChanged(state, enabled);

		// Orient boosters horizontally
		if (state == PhysicalStateEnum.Dash) {
			// While dashing, the thrusters point against the facing direction: -90 when facing
			// right, 90 when facing left, and back to 0 when the dash ends.
			SetThrusterRotation(enabled ? IsFacingRight() ? -90f : 90f : 0f);
		}
	}


	/**
	 * @return	The time between deaths and rebirth of this player form
	 **/
	public float GetPostDeathDelay() {
		// Uses 3 seconds when there is no death handler.
		return _death == null ? 3f : _death.GetPostDeathDelay();
	}


	/**
	 * Scales the outgoing damage of this.
	 * @param	damage		Actual damage. Call methods on it to store how damage would be adjusted
	 * @param	damageable	What it is damaging
	 **/
	public override void AdjustOutgoingDamage(ActualDamage damage, IDamageable damageable) {
		base.AdjustOutgoingDamage(damage, damageable);

		GetModuleHandler().AdjustDamage(damage, damageable, damage.rangeType);
	}


	/**
	 * @param	damage	Damage points
	 * @param	type	Attack range type
	 * @return	Strength of an attack that causes a certain amount of damage
	 **/
	public override float GetAttackStrength(int damage, VulnerabilityType type) {
		return DamageConstants.DamageToAttackStrength_Player.Convert(damage);
	}


	/**
	 * Creates a stomping attack to perform when falling or performing a drop attack.
	 * @param	speed	Falling speed prior to landing
	 **/
	public override ActualDamage GetStompDamage(float speed) {
		return _jump == null ? base.GetStompDamage(speed) : _jump.GetStompDamage(speed);
	}


	/**
	 * Creates a landing explosion to perform when falling or performing a drop attack.
	 * @param	speed	Falling speed prior to landing
	 **/
	public override ActualDamage GetLandingShockwaveDamage(float speed) {
		ActualDamage shockwaveDamage = null;
		// Human weight class never makes a landing shockwave; for others the knockback replaces
		// the target's velocity with a purely upward push.
		if (weightClass != WeightClassEnum.Human) {
			shockwaveDamage = new ActualDamage(DamageConstants.LandingShockwaveDamageConverter.Convert(speed), 0, 0, AttackRangeType.Impact);
			shockwaveDamage.knockbackBehaviour = VelocityAdjustmentEnum.Replace;
			shockwaveDamage.knockback = Vector2.up * PhysicsConstants.LandingShockwaveKnockbackConverter.Convert(speed);
		}
		return shockwaveDamage;
	}


	/**
	 * Adds ultimate charge to a module.
	 * @param	moduleIndex	Module index
	 * @param	charge		Amount of charge to add to the module
	 **/
	public void AddModuleCharge(int moduleIndex, float charge) {
		_moduleHandler.AddModuleCharge(moduleIndex, charge);
	}


	/**
	 * @param	landingSpeed	Falling speed before landing
	 * @return	Duration of crouching after landing on the ground
	 **/
	public override float GetLandingCrouchDuration(float landingSpeed) {
		return GetPlayerEntity().IsPilot() ?
			PhysicsConstants.SpeedToCrouchDurationConverter_Pilot.Convert(landingSpeed) :
			PhysicsConstants.SpeedToCrouchDurationConverter_Calsatia.Convert(landingSpeed);
	}


	/**
	 * @param	landingSpeed	Falling speed before landing
	 * @return	A multiplier of the landing explosion size
	 **/
	public override float GetLandingExplosionSizeFactor(float landingSpeed) {
		return GetPlayerEntity().IsPilot() ?
			PhysicsConstants.SpeedToExplosionSizeConverter_Pilot.Convert(landingSpeed) :
			base.GetLandingExplosionSizeFactor(landingSpeed);
	}


	/**
	 * Fetches worldly bounds of this actor's damage volume.
	 * @return	Bounds of this object's damage volume
	 */
	public override Bounds GetBounds() {
		Bounds bounds = base.GetBounds();

		// Adjust the top part of the bounds to take into account effects with the eyes
		if (_eyeAnchor != null) {
			// Raises only the top edge to 1 unit above the eye anchor, never lowering it.
			bounds.max = new Vector2(bounds.max.x, Mathf.Max(bounds.max.y, _eyeAnchor.GetPosition().y + EyeToBoundsTopOffset));
		}

		return bounds;
	}


	/**
	 * Performs the warping coroutine and displays a fake sprite trail at the source of the warp, and not
	 * where the actual sprite is, for an aesthetic effect.
	 * @param	position	Position to go to
	 * @return	This coroutine
	 **/
	protected override IEnumerator WarpCoroutine(Vector2 position) {
		StartAfterimageGeneration();
		yield return base.WarpCoroutine(position);
		// Afterimages keep spawning for half a second after arrival.
		yield return new WaitForSeconds(TimeConstants.WarpAfterimageDuration);
		StopAfterimageGeneration();
	}


	/**
	 * @return	Whether this form is a special form that requires the player to hop on to use
	 **/
	public virtual bool IsSpecialForm() {
		return false;
	}


	/**
	 * Fetches this' approximated grip on the ground.
	 * @return	Value between 0 and 1 for grip based on friction. Higher friction -> Higher grip
	 **/
	public float GetGroundGrip() {
		// Grip never drops below 0.05, even when airborne with zero friction.
		return Mathf.Max(GetGroundFriction(), 0.05f);
	}


	/**
	 * Creates a landing explosion to perform when falling or performing a stomp attack that hurts itself.
	 * @param	speed	Falling speed prior to landing
	 * @return	Damage attack
	 **/
	public override ActualDamage GetImpactSelfDamage(float collisionSpeed) {
		ActualDamage damage = base.GetImpactSelfDamage(collisionSpeed);
		if (damage != null) {
			// A player's impact self-damage is capped at 10 points per impact.
			damage.defaultDamage = Mathf.Min(damage.defaultDamage, 10);
		}
		return damage;
	}
}
