/*
 * A shapeshiftable actor form whose health, physical state and elite status live in an ActorEntity
 * that it delegates to. Shapeshifting happens on the incoming form: ShapeshiftFrom marks it
 * Shapeshifting, and InitializeFrom copies position, velocity, facing, grounding and submersion
 * from the old form before swapping which one is active. While shapeshifting, gravity blends the
 * two forms' values until OnShapeshiftComplete clears the state. Entity state changes feed
 * animator bools, physics recalculation and grab release, and an entity's removal is reported as a
 * Death event.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class Form : ControllableActor
{
	private ActorEntity _entity;

	private BaseGrabController _grabController;

	private BasePlayerClimber _climber;

	private AfterimageGenerator _afterImageGenerator;

	private int _formIndex;

	private float _shapeshiftingFromGravity;

	private bool _hasHurtAnimParam;

	private bool _hasLockAnimParam;

	private bool _hasFlipAnimation;

	private bool _hasMoveAnimParam;

	private bool _hasClungAnimParam;

	private Material _projectileMaterial;

	private bool _shapeshiftEnabled = true;

	protected override void Initialize()
	{
		// The entity is attached before the base initialization, so overrides that read GetState
		// during it can find it; an entity that is already set is kept.
		if (_entity == null)
		{
			SetEntity(GetComponent<ActorEntity>());
		}
		base.Initialize();
		_grabController = this.GetComponent<BaseGrabController>(required: false);
		_climber = this.GetComponentInChildren<BasePlayerClimber>(false, true);
		_afterImageGenerator = this.GetComponent<AfterimageGenerator>(required: false);
		// Forms subscribe through a filter, so inactive forms ignore state changes.
		GetState().OnStateChanged += OnStateChangedWithFilter;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_hasHurtAnimParam = _animator.HasAnimationParameter("Hurt");
		_hasLockAnimParam = _animator.HasAnimationParameter("Lock");
		// The Flip trigger is used only if the parameter exists and the animator does not already
		// include the generic flip animation.
		_hasFlipAnimation = _animator.HasAnimationParameter("Flip") && !_animator.HasAnimation(Managers.Animation.genericFlipAnimation);
		_hasMoveAnimParam = _animator.HasAnimationParameter("Move");
		_hasClungAnimParam = _animator.HasAnimationParameter("Clung");
		SetVisible(visible: true);
		SetHitFlash(flash: false);
		// Leftover hit stop states are cleared each time the form is enabled.
		SetState(PhysicalStateEnum.AttackerHitStop, state: false);
		SetState(PhysicalStateEnum.DefenderHitStop, state: false);
	}

	public override void Spawn(SpawnCauseEnum cause)
	{
		base.Spawn(cause);
		UpdateGroundedAnimationState();
	}

	public ActorEntity GetEntity()
	{
		EnsureInitialized();
		return _entity;
	}

	private void OnEntityRemoved(ActorEntity entity, RemoveReasonEnum reason)
	{
		NotifyEvent(ActorEventType.Death);
	}

	public virtual void ShapeshiftOutOf()
	{
		NotifyEvent(ActorEventType.ShapeshiftOutOf);
	}

	public virtual void ShapeshiftFrom(Form oldForm, bool animateShapeshift)
	{
		SetState(PhysicalStateEnum.Shapeshifting, state: true);
		// The old form's gravity is kept so CalculateGravity can average it while shapeshifting.
		_shapeshiftingFromGravity = oldForm.GetGravity();
		InitializeFrom(oldForm);
		// Without animation the shapeshift completes at once; otherwise Shapeshifting stays set
		// until OnShapeshiftComplete is called.
		if (animateShapeshift)
		{
			_animator.SetTrigger("Shapeshift");
			_audioManager.PlayTransformSound(base.gameObject);
		}
		else
		{
			OnShapeshiftComplete();
		}
		NotifyEvent(ActorEventType.ShapeshiftInto);
	}

	public void InitializeFrom(Form other)
	{
		EnsureInitialized();
		// The other form's grounding is read before it is cleared, and it is cleared without
		// reaction before that form is deactivated.
		bool isGrounded = other.IsGrounded();
		bool isOnDropDownPlatform = other.IsOnDropDownPlatform();
		other.SetGrounded(false, false, react: false);
		Vector2 velocity = other.GetVelocity();
		other.SetGameObjectActive(active: false);
		SetGameObjectActive(active: true);
		base.transform.localScale = other.transform.localScale;
		SetFacingRight(other.IsFacingRight(), immediate: true);
		SetPosition(other.GetPosition());
		SetVelocity(velocity);
		SetGrounded(isGrounded, isOnDropDownPlatform, react: false);
		_entity.SetState(PhysicalStateEnum.Grabbed, _entity.IsState(PhysicalStateEnum.Grabbed));
		// Submersion is copied directly rather than through SetSubmersion, so no lethal-submersion
		// check runs during the swap.
		_submersion = other._submersion;
		UpdateGroundedAnimationState();
		RecalculatePhysics();
	}

	public void OnShapeshiftComplete()
	{
		SetState(PhysicalStateEnum.Shapeshifting, state: false);
		EndAction();
		RecalculatePhysics();
	}

	protected override float CalculateGravity(float baseGravity)
	{
		float gravity = base.CalculateGravity(baseGravity);
		if (IsState(PhysicalStateEnum.Shapeshifting))
		{
			// While shapeshifting, gravity is the mean of the new base and the old form's gravity;
			// e.g. 10 and 20 give 15. Petrification then doubles it, giving 30.
			gravity = (baseGravity + _shapeshiftingFromGravity) / 2f;
		}
		if (IsState(PhysicalStateEnum.Petrified))
		{
			gravity *= 2f;
		}
		return gravity;
	}

	public virtual void SetEntity(ActorEntity entity)
	{
		// The form unsubscribes from the previous entity, so that entity's removal no longer
		// raises Death on this form.
		if (_entity != null)
		{
			_entity.onRemove -= OnEntityRemoved;
		}
		_entity = entity;
		if (_entity != null)
		{
			_entity.onRemove += OnEntityRemoved;
		}
	}

	public void SetFormIndex(int index)
	{
		_formIndex = index;
	}

	public int GetFormIndex()
	{
		return _formIndex;
	}

	public virtual bool CanShapeshift(bool forced)
	{
		return _shapeshiftEnabled && CanAct(ActionCategory.Shapeshift);
	}

	public void EnableShapeshift(bool enable)
	{
		_shapeshiftEnabled = enable;
	}

	public virtual bool IsStructure()
	{
		return false;
	}

	public virtual bool IsStealth()
	{
		return false;
	}

	public virtual bool CanBeGrabbed(IDamageSource grabber)
	{
		return false;
	}

	public override PhysicalState GetState()
	{
		return _entity.GetState();
	}

	public int GetHealth()
	{
		return _entity.GetHealth();
	}

	public void SetHealth(int health)
	{
		_entity.SetHealth(health);
	}

	public override bool IsDestroyed()
	{
		return GetHealth() <= 0;
	}

	public override bool IsIngravid()
	{
		bool result;
		PhysicalState state = GetState();
		// The checks run in order: state ingravidity wins; during hit stop the form floats if it
		// is airborne or can move vertically; free fall always falls; otherwise vertical mobility
		// decides.
		if (state.IsIngravid())
		{
			result = true;
		}
		else if (IsInHitStop())
		{
			result = !IsGrounded() || CanMoveVertically();
		}
		else if (state.IsFreeFall())
		{
			result = false;
		}
		else
		{
			result = CanMoveVertically();
		}
		return result;
	}

	private void OnStateChangedWithFilter(PhysicalStateEnum state, bool enabled)
	{
		if (base.gameObject.activeInHierarchy)
		{
			OnStateChanged(state, enabled);
		}
	}

	protected virtual void OnStateChanged(PhysicalStateEnum state, bool enabled)
	{
		RecalculatePhysics();
		PhysicalState physicalState = GetState();
		if (_hasHurtAnimParam)
		{
			_animator.SetBool("Hurt", physicalState.IsHurt());
		}
		if (_hasLockAnimParam)
		{
			_animator.SetBool("Lock", !physicalState.CanMove());
		}
		if (_hasClungAnimParam)
		{
			_animator.SetBool("Clung", physicalState.IsClung());
		}
		// Any state change that requires it releases a held grab.
		if (_grabController != null && physicalState.ShouldReleaseGrab())
		{
			_grabController.ReleaseGrab();
		}
	}

	public override bool CanMove()
	{
		// A form can move only if at least one axis is available to it.
		return base.CanMove() && (CanMoveHorizontally() || CanMoveVertically());
	}

	public virtual VulnerabilityStrength GetVulnerability(VulnerabilityType type)
	{
		VulnerabilityStrength result;
		switch (type)
		{
		case VulnerabilityType.Grab:
		case VulnerabilityType.Knockback:
			result = weightClass.GetDisplacementVulnerability();
			break;
		case VulnerabilityType.Debuff:
			result = VulnerabilityStrength.Normal;
			break;
		default:
			result = VulnerabilityStrength.Immune;
			break;
		}
		if (result != VulnerabilityStrength.Immune && GetEntity().IsElite())
		{
			// Elite status shifts any non-immune vulnerability one step via Next.
			result = result.Next();
		}
		return result;
	}

	public virtual void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity = default(Vector2), bool preventRegrab = false)
	{
		// Forms that cannot be thrown throw an exception here; throwable subclasses override this.
		throw new NotImplementedException("Can't throw non-throwable: " + base.name);
	}

	public Material GetProjectileMaterial()
	{
		return _projectileMaterial;
	}

	public void SetProjectileMaterial(Material material)
	{
		// A new Material is created, so clearing its colorizations and renaming it leave the
		// source material unchanged.
		_projectileMaterial = new Material(material);
		_projectileMaterial.name = base.name + " Projectile";
		_projectileMaterial.ClearColorizations();
	}

	public override void SetSubmersion(float submersion, bool initialization)
	{
		base.SetSubmersion(submersion, initialization);
		// Instant death applies only after initialization, at 0.95 submersion or more, and only in
		// lethal fluid.
		if (!initialization && submersion >= 0.95f && _fluidManager.IsSubmersionLethal())
		{
			InstantKill();
		}
	}

	public virtual void InstantKill()
	{
		GetEntity().InstantKill();
	}

	public virtual float GetAttackStrength(int damage, VulnerabilityType type)
	{
		return 0f;
	}

	public virtual void AdjustOutgoingDamage(ActualDamage damage, IDamageable damageable)
	{
	}

	public override void SetKnockbackVelocity(Vector2 velocity)
	{
		// A clung form stops dead and ignores knockback; a thrown form keeps whichever is longer
		// of the new and current velocity.
		if (_entity.IsClung())
		{
			SetVelocity(Vector2.zero);
		}
		else if (IsState(PhysicalStateEnum.Thrown))
		{
			base.SetKnockbackVelocity(MathUtils.GetLongest(velocity, GetVelocity()));
		}
		else
		{
			base.SetKnockbackVelocity(velocity);
		}
	}

	protected override bool ShouldCauseSplash(Vector2 velocity)
	{
		return IsState(PhysicalStateEnum.Intro) || base.ShouldCauseSplash(velocity);
	}

	public override bool SetFacingRight(bool facingRight, bool immediate = false)
	{
		bool changed = base.SetFacingRight(facingRight, immediate);
		// The flip animation plays only for a real, non-immediate change of facing, and it sets
		// the Flipping state.
		if (changed && !immediate && _hasFlipAnimation)
		{
			_animator.SetTrigger("Flip");
			SetState(PhysicalStateEnum.Flipping, state: true);
		}
		return changed;
	}

	public void Flip(bool immediate = false)
	{
		SetFacingRight(!IsFacingRight(), immediate);
	}

	public override IEnumerator CancelIntoNewActionCoroutine(Action action)
	{
		// Climbing and grabs are released before the base class cancels the current animation.
		if (_climber != null)
		{
			_climber.Detach();
		}
		if (_grabController != null)
		{
			_grabController.ReleaseGrab();
		}
		yield return base.CancelIntoNewActionCoroutine(action);
	}

	public virtual Vector2 GetSpawnOffset()
	{
		// The spawn offset is the negated groundable offset.
		return -GetGroundableOffset();
	}

	public virtual bool IsMobile()
	{
		return true;
	}

	public override void SetMoving(bool moving)
	{
		if (_hasMoveAnimParam)
		{
			base.SetMoving(moving);
		}
		_entity.SetState(PhysicalStateEnum.Moving, moving);
	}

	public override bool IsMoving()
	{
		// A form counts as moving only if the entity says it is moving and the form can move right
		// now.
		return CanMove() && _entity.IsState(PhysicalStateEnum.Moving);
	}

	protected override bool PreserveCenterDuringFlip()
	{
		// The center is held in place during a flip only when there is no flip animation.
		return !_hasFlipAnimation;
	}

	public override IDamageSource GetDamageSource()
	{
		return GetEntity();
	}

	public void StartAfterimageGeneration()
	{
		if (_afterImageGenerator != null)
		{
			_afterImageGenerator.StartGeneration();
		}
	}

	public void StopAfterimageGeneration()
	{
		if (_afterImageGenerator != null)
		{
			_afterImageGenerator.StopGeneration();
		}
	}

	public virtual bool IsElite()
	{
		return GetEntity().IsElite();
	}

	public override bool CanWarp()
	{
		// Sub-entities cannot warp.
		return !_entity.IsSubEntity();
	}

	public override void RefreshSpriteRenderers()
	{
		base.RefreshSpriteRenderers();
		// The entity's colorizations are re-applied because rebuilding the renderers reset their
		// materials.
		_entity.ApplyColorizations();
	}

	protected override float GetGroundDeceleration()
	{
		float deceleration = base.GetGroundDeceleration();
		if (IsState(PhysicalStateEnum.Shielded))
		{
			// Shielded forms decelerate at 30% of the normal rate on the ground.
			deceleration *= 0.3f;
		}
		return deceleration;
	}

	public virtual ActualDamage GetImpactSelfDamage(float collisionSpeed)
	{
		ActualDamage result = null;
		// Self-damage is twice the collision speed, truncated toward zero, and applies only above
		// 10. For example, speed 6 gives 12 damage, while speed 5 or 5.4 gives 10 and so returns
		// null.
		int damage = (int)(collisionSpeed * 2f);
		if (damage > 10)
		{
			result = new ActualDamage(damage, 0, 0, AttackRangeType.Impact);
		}
		return result;
	}
}
