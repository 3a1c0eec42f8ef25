/*
 * Gives AI-driven, throwable forms their own bounds, movement, water, shapeshift and damage rules.
 * Initialize caches optional targeting, shapeshift, anchor and stomp components, and
 * InitializeBounds optionally stores a structure's bounds relative to the transform. GetBounds
 * later mirrors those stored bounds by facing and moves them back to world space. Most other
 * overrides call the base method and then narrow or scale its result: movement needs the correct
 * medium, elites move faster, and shapeshifting is refused underwater for a preferred underwater
 * form.
 */
using UnityEngine;

public class AIForm : ThrowableForm
{
	[Tooltip("Disable hitStop for this form when it attacks others?")]
	public bool disableAttackerHitStop;

	[Tooltip("Does contact with water cause this form to lose health?")]
	public bool drownsInWater;

	[Tooltip("Offset added to the form's spawn position.")]
	public float spawnYOffset;

	[Tooltip("Random factor added to the form's spawn position.")]
	public float spawnYNoise;

	private AITargeting _aiTargeting;

	private AIShapeshift _shapeshift;

	private BaseStructure _structure;

	private Stomp _stomp;

	private Anchor _anchor;

	private Bounds _localStructureBounds;

	protected override void Initialize()
	{
		base.Initialize();
		_aiTargeting = this.GetComponent<AITargeting>(required: false);
		_shapeshift = this.GetComponent<AIShapeshift>(required: false);
		_anchor = GetComponentInChildren<Anchor>(includeInactive: false);
		_stomp = GetComponentInChildren<Stomp>(includeInactive: false);
		// The projectile material is a copy of this renderer's material with its colorizations
		// cleared, so projectiles match the form's look without its tints.
		SetProjectileMaterial(_renderer.material);
	}

	public override void OnPop(bool isNew)
	{
		base.OnPop(isNew);
		// The animator is touched only when it is active and enabled; a popped instance is then
		// reset to an idle, zero-velocity animation state.
		if (_animator.isActiveAndEnabled)
		{
			SetMoving(moving: false);
			SetAnimatorVelocity(Vector2.zero);
		}
	}

	protected override void InitializeBounds()
	{
		base.InitializeBounds();
		_structure = this.GetComponent<BaseStructure>(required: false);
		if (_structure != null)
		{
			_localStructureBounds = _structure.GetBounds();
			// Structure bounds are kept relative to the transform so GetBounds can mirror them and
			// re-add the current position; e.g. a structure center of (5,2) with the transform at
			// (3,0) is stored as (2,2).
			_localStructureBounds.center -= base.transform.position;
		}
	}

	public override void EnableColliders(bool enabled)
	{
		base.EnableColliders(enabled);
		if (_stomp != null)
		{
			_stomp.SetGameObjectActive(enabled);
		}
	}

	public override float GetLandingCrouchDuration(float landingSpeed)
	{
		return PhysicsConstants.SpeedToCrouchDurationConverter_Enemy.Convert(landingSpeed);
	}

	public override Bounds GetBounds()
	{
		EnsureBoundsInitialized();
		Bounds result;
		if (_structure != null)
		{
			result = _localStructureBounds;
			// The stored center is flipped when the form faces left, then offset by the current
			// position; forms without a structure use the collider bounds from the base class.
			result.center = result.center.FlipIfNeeded(!IsFacingRight());
			result.center += (Vector3)base.transform.position;
		}
		else
		{
			result = base.GetBounds();
		}
		return result;
	}

	protected override float GetAttackerHitStopDuration(TargetTypeEnum targetType)
	{
		// When the flag is set, the attacker never pauses on a hit, whatever the target type.
		return disableAttackerHitStop ? 0f : base.GetAttackerHitStopDuration(targetType);
	}

	public override Vector2 GetSpawnOffset()
	{
		// The vertical shift is spawnYOffset plus a random term scaled by spawnYNoise, added on
		// top of the base offset.
		return base.GetSpawnOffset() + Vector2.up * (spawnYOffset + RandomUtils.Noise(spawnYNoise, true));
	}

	public override void SetSubmersion(float submersion, bool initialization)
	{
		base.SetSubmersion(submersion, initialization);
		// Only forms flagged drownsInWater take damage from water, and only above the lethal
		// submersion limit; the debuff is credited to the Environment faction and is applied on
		// each call that meets the condition.
		if (drownsInWater && submersion > PhysicsConstants.SubmersionLimit_Lethal)
		{
			_fluidManager.drowningDebuffPrefab.CopyAndApply(DamageUtils.GetFactionSource(FactionEnum.Environment), GetEntity());
		}
	}

	public override bool IsStructure()
	{
		return _structure != null;
	}

	public override void Remove(RemoveReasonEnum reason)
	{
		// Anchored objects are cleared with the same removal reason before the form itself is
		// removed.
		if (_anchor != null)
		{
			_anchor.ClearObjects(reason);
		}
		base.Remove(reason);
	}

	public override float GetSpeedFactor()
	{
		float speedFactor = base.GetSpeedFactor();
		if (IsElite())
		{
			// Elite forms scale the base factor; e.g. a base of 1 becomes EliteSpeedMultiplier.
			speedFactor *= EliteConstants.EliteSpeedMultiplier;
		}
		return speedFactor;
	}

	public override void ShapeshiftFrom(Form oldForm, bool animateShapeshift)
	{
		base.ShapeshiftFrom(oldForm, animateShapeshift);
		if (_aiTargeting != null)
		{
			// The old form is cast to AIForm, so shapeshifting from any other Form type throws
			// InvalidCastException; the new form takes over the old form's target.
			_aiTargeting.InitializeTargetFrom(((AIForm)oldForm)._aiTargeting);
		}
	}

	public override float GetAttackStrength(int damage, VulnerabilityType type)
	{
		float attackStrength = 0f;
		VulnerabilityStrength vulnerability = GetVulnerability(type);
		// Each vulnerability level has its own damage converter; a value not matched by any case
		// leaves the strength at 0.
		switch (vulnerability)
		{
		case VulnerabilityStrength.VeryWeak:
			attackStrength = DamageConstants.DamageToAttackStrength_VeryWeak.Convert(damage);
			break;
		case VulnerabilityStrength.Weak:
			attackStrength = DamageConstants.DamageToAttackStrength_Weak.Convert(damage);
			break;
		case VulnerabilityStrength.Normal:
			attackStrength = DamageConstants.DamageToAttackStrength_Normal.Convert(damage);
			break;
		case VulnerabilityStrength.Resistent:
			attackStrength = DamageConstants.DamageToAttackStrength_Resistent.Convert(damage);
			break;
		case VulnerabilityStrength.VeryResistent:
			attackStrength = DamageConstants.DamageToAttackStrength_VeryResistent.Convert(damage);
			break;
		case VulnerabilityStrength.Immune:
			attackStrength = 0f;
			break;
		}
		// A hit that would bring health to zero or below is passed through the killing-blow
		// converter; e.g. 10 damage against 10 health qualifies, while immune forms never do.
		if (vulnerability != VulnerabilityStrength.Immune && damage >= GetHealth())
		{
			attackStrength = DamageConstants.KillingBlowStrengthConverter.Convert(attackStrength);
		}
		return attackStrength;
	}

	public override bool CanMoveHorizontally()
	{
		// Horizontal and vertical movement both require the correct medium, so a ground form that
		// is airborne cannot steer.
		return base.CanMoveHorizontally() && IsCorrectMedium();
	}

	public override bool CanMoveVertically()
	{
		return base.CanMoveVertically() && IsCorrectMedium();
	}

	public override bool CanShapeshift(bool forced)
	{
		bool result = base.CanShapeshift(forced);
		// Shapeshifting also requires that attack actions are currently allowed.
		result = result && CanAct(ActionCategory.Attack);
		// Below the underwater submersion limit, a form marked as the preferred underwater form
		// refuses to shapeshift away.
		if (_shapeshift != null && GetSubmersion() > PhysicsConstants.SubmersionLimit_Underwater)
		{
			result = result && !_shapeshift.isPreferredUnderwaterForm;
		}
		return result;
	}

	protected override void OnWarped()
	{
		base.OnWarped();
		// After a warp into a medium where the form cannot recover, it is put into the thrown
		// state with its current velocity, unless it is already thrown.
		if (!CanRecoverInMedium() && !IsState(PhysicalStateEnum.Thrown))
		{
			SetThrown(thrown: true, DamageUtils.GetFactionSource(FactionEnum.Environment), GetVelocity());
		}
	}

	public float GetGroundGrip()
	{
		// Grip never drops below MinEnemyGrip, even on surfaces with lower friction.
		return Mathf.Max(GetGroundFriction(), PhysicsConstants.MinEnemyGrip);
	}
}
