/*
 * Provides the common base for animated actors that are hit, flash, die and show outlines and
 * colorizations. Initialize caches the global managers, an optional animation controller and death
 * sequence, and builds a renderer group that applies all materials, colors and visibility. The
 * collider defines the bounds, and its starting local bounds are saved so they can be restored.
 * Start checks once which animator parameters exist, and the shoot and speed setters skip any that
 * are absent. Hit stop pauses and resumes the animation controller in pairs. The onSpawn and
 * onActorEvent events tell listeners about spawns, deaths and shapeshift visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseActor : HitStopObject, IVisible
{
	[Tooltip("Weight class of this actor. Determines how it reacts to knockback, grabs and throws.")]
	public WeightClassEnum weightClass = WeightClassEnum.Normal;

	[Tooltip("Is this actor land based, water based or flying?")]
	public MobilityType moveType;

	[Tooltip("Sound this form makes when it lands on ground.")]
	public AudioClip landingSound;

	[Tooltip("Sound this form makes when damaged.")]
	public AudioClip hurtSound;

	protected TargetManager _targetManager;

	protected PoolManager _objectPool;

	protected EffectsManager _effectsManager;

	protected AudioManager _audioManager;

	protected DebugManager _debugManager;

	protected RendererGroup _renderers;

	protected ActorAnimationController _animationController;

	protected BaseDeathSequence _death;

	protected Collider2D _collider;

	/// <summary>
	/// These are the collider's local bounds captured at bounds initialization; ResetColliders
	/// restores them.
	/// </summary>
	private Bounds _defaultColliderBounds;

	/// <summary>
	/// Set once in Start; until then all three are false, so shoot triggers and speed floats are
	/// ignored.
	/// </summary>
	private bool _hasShootAnimParam;

	private bool _hasXSpeedAnimParam;

	private bool _hasYSpeedAnimParam;

	public event Action<SpawnCauseEnum> onSpawn;

	public event Action<ActorEventType> onActorEvent;

	protected override void InitializeBounds()
	{
		base.InitializeBounds();
		_collider = GetComponent<Collider2D>();
		_defaultColliderBounds = _collider.GetLocalBounds();
	}

	protected override void Initialize()
	{
		base.Initialize();
		_objectPool = Managers.Pool;
		_targetManager = Managers.Target;
		_effectsManager = Managers.Effects;
		_audioManager = Managers.Audio;
		_debugManager = Managers.Debug;
		_animationController = this.GetComponent<ActorAnimationController>(required: false);
		_death = this.GetComponent<BaseDeathSequence>(required: false);
		_renderers = new RendererGroup(this);
	}

	public override void OnPop(bool isNew)
	{
		base.OnPop(isNew);
		// A reused instance (isNew false) rebuilds its renderer group and stops coroutines left
		// running from its previous use, such as a pending hit flash.
		if (!isNew)
		{
			RefreshSpriteRenderers();
			StopAllCoroutines();
		}
	}

	public override void Spawn(SpawnCauseEnum cause)
	{
		base.Spawn(cause);
		// Listeners receive the spawn cause only after the base spawn has finished.
		this.onSpawn?.Invoke(cause);
	}

	protected virtual void Start()
	{
		_hasShootAnimParam = _animator.HasAnimationParameter(AnimatorConstants.Shoot);
		_hasXSpeedAnimParam = _animator.HasAnimationParameter(AnimatorConstants.XSpeed);
		_hasYSpeedAnimParam = _animator.HasAnimationParameter(AnimatorConstants.YSpeed);
	}

	public virtual void RefreshSpriteRenderers()
	{
		// Renderers are collected again before the main renderer's material is re-applied to the
		// whole group.
		_renderers.Initialize(this);
		SetMaterial(_renderer.material);
	}

	public void ResetColliders()
	{
		_collider.SetLocalBounds(_defaultColliderBounds);
		// Besides restoring the saved size, the collider is enabled again.
		_collider.enabled = true;
	}

	public bool IsCorrectMedium()
	{
		// A mobility type not listed below stays false.
		bool isCorrectMedium = false;
		switch (moveType)
		{
		case MobilityType.Hover:
		case MobilityType.Jet:
			// Hover and Jet movers must be below the flying submersion limit, Ground movers must
			// be grounded, surface and underwater movers must be above their limits, and
			// AirAndUnderwater always qualifies.
			isCorrectMedium = GetSubmersion() < PhysicsConstants.SubmersionLimit_Flying;
			break;
		case MobilityType.Ground:
			isCorrectMedium = IsGrounded();
			break;
		case MobilityType.WaterSurface:
			isCorrectMedium = GetSubmersion() > PhysicsConstants.SubmersionLimit_Surface;
			break;
		case MobilityType.Underwater:
			isCorrectMedium = GetSubmersion() > PhysicsConstants.SubmersionLimit_Underwater;
			break;
		case MobilityType.AirAndUnderwater:
			isCorrectMedium = true;
			break;
		}
		return isCorrectMedium;
	}

	public virtual bool CanMoveHorizontally()
	{
		return true;
	}

	public virtual bool CanMoveVertically()
	{
		MobilityType mobilityType = moveType;
		bool result;
		// Ground and WaterSurface movers are limited to horizontal movement; all other types may
		// move vertically.
		if (mobilityType == MobilityType.Ground || mobilityType == MobilityType.WaterSurface)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	public IEnumerator HitReactionCoroutine(DamageResult damageResult)
	{
		if (hurtSound != null)
		{
			_audioManager.Play(hurtSound, base.gameObject);
		}
		_effectsManager.HitEffect(GetCenter());
		// The flash runs as its own coroutine, so it overlaps the hit stop wait below instead of
		// delaying it.
		StartCoroutine(HitFlashCoroutine());
		// Only when the damage result asks for defender hit stop does the actor freeze; a caller
		// yielding on this coroutine then resumes after the hit stop time.
		if (damageResult.defenderHitStop)
		{
			HitStop(isAttacker: false, TimeConstants.DefenderHitStop_Actor);
			yield return new WaitForSeconds(TimeConstants.DefenderHitStop_Actor);
		}
	}

	private IEnumerator HitFlashCoroutine()
	{
		SetHitFlash(flash: true);
		yield return new WaitForSeconds(TimeConstants.HitFlashTime);
		SetHitFlash(flash: false);
	}

	public virtual IEnumerator DeathCoroutine(DamageResult damageResult)
	{
		// With no death sequence, or with the SkipDeath debug flag set, the coroutine ends at
		// once.
		if (_death != null && !_debugManager.GetFlag(DebugFlagEnum.SkipDeath))
		{
			yield return _death.DeathCoroutine(damageResult.knockbackVelocity);
		}
	}

	public BaseActor GetActor()
	{
		return this;
	}

	public abstract IDamageSource GetDamageSource();

	public virtual Vector2 GetTrackPosition()
	{
		return GetCenter();
	}

	public virtual void SetVisible(bool visible)
	{
		_renderers.SetVisible(visible);
		// Becoming visible raises ShapeshiftOutOf and hiding raises ShapeshiftInto.
		NotifyEvent(visible ? ActorEventType.ShapeshiftOutOf : ActorEventType.ShapeshiftInto);
	}

	public virtual TargetTypeEnum GetTargetType()
	{
		return TargetTypeEnum.Actor;
	}

	public override void DampSubmergedSpeed()
	{
		// Underwater movers and actors in hit stop keep their speed in water.
		if (moveType != MobilityType.Underwater && !IsInHitStop())
		{
			base.DampSubmergedSpeed();
		}
	}

	public float PlayAnimation(ActionCategory action, AnimationClip animation)
	{
		// Without an animation controller the result is -1. Otherwise the action is animated at
		// the actor's speed factor.
		float result = -1f;
		if (_animationController != null)
		{
			result = _animationController.AnimateAction(action, animation, GetSpeedFactor());
		}
		return result;
	}

	public override void SetMaterial(Material material)
	{
		_renderers.SetMaterial(material);
	}

	public override Material GetMaterial()
	{
		EnsureInitialized();
		return _renderers.GetMaterial();
	}

	protected void SetHitFlash(bool flash)
	{
		// The overlay is full-strength white while flashing and zero strength otherwise.
		SetOverlayColor(Colors.White, flash ? 1f : 0f);
	}

	public virtual void EnableColliders(bool enabled)
	{
		_collider.enabled = enabled;
	}

	public void ApplyColorizations(List<Colorization> colorizations)
	{
		EnsureInitialized();
		// Existing colorizations are cleared first, then the list is applied in order, so the
		// result depends only on the given list.
		_renderers.ClearColorizations();
		for (int i = 0; i < colorizations.Count; i++)
		{
			_renderers.Colorize(colorizations[i].type, colorizations[i].color, colorizations[i].strength);
		}
	}

	public void SetOverlayColor(Color color, float strength = 1f)
	{
		_renderers.Colorize(ColorizeType.Overlay, color, strength);
	}

	public virtual void SetOutline(Color color, int width)
	{
		_renderers.SetOutline(color, width);
	}

	public virtual float GetReflectFactor()
	{
		return 0f;
	}

	public override Bounds GetBounds()
	{
		EnsureBoundsInitialized();
		return _collider.GetGlobalBounds();
	}

	public override Vector2 GetCenterOffset()
	{
		EnsureBoundsInitialized();
		// This is the offset from the transform position to the collider center.
		return GetBounds().center - base.transform.position;
	}

	public void StartAction(ActionCategory action)
	{
		GetState().StartAction(action);
	}

	public void EndAction()
	{
		GetState().EndAction();
	}

	public bool CanAct(ActionCategory action)
	{
		// CanAct uses the base movement check and the state's own action permission, not this
		// class's CanMove override.
		return base.CanMove() && GetState().CanAct(action);
	}

	public override bool CanMove()
	{
		return base.CanMove() && GetState().CanMove();
	}

	public void OnStartShooting()
	{
		if (_hasShootAnimParam)
		{
			_animator.SetTrigger(AnimatorConstants.Shoot);
		}
	}

	public override void Remove(RemoveReasonEnum reason)
	{
		base.Remove(reason);
		NotifyEvent(ActorEventType.Death);
	}

	protected void NotifyEvent(ActorEventType eventType)
	{
		this.onActorEvent?.Invoke(eventType);
	}

	public override AttachableEnum GetAttachableType()
	{
		// Projectiles cannot attach to actors of the Human weight class.
		return (weightClass != WeightClassEnum.Human) ? AttachableEnum.Actor : AttachableEnum.None;
	}

	public override Vector2 GetAttachedOffset(AttachableBullet projectile)
	{
		Vector2 vector = projectile.GetCenter() - GetCenter();
		// The attach point keeps the projectile's direction from the actor center and pulls it in
		// by the sink distance, down to no less than MinAttachDistance_Actor. For example, a
		// projectile 3 units away with a sink distance of 1 attaches 2 units out.
		vector = Mathf.Max(vector.magnitude - projectile.attachToActorSinkDistance, PhysicsConstants.MinAttachDistance_Actor) * vector.normalized;
		return vector;
	}

	public virtual void SetMoving(bool moving)
	{
		_animator.SetBool(AnimatorConstants.Move, moving);
	}

	public void SetAnimatorVelocity(Vector2 velocity)
	{
		SetAnimatorVelocityX(velocity.x);
		SetAnimatorVelocityY(velocity.y);
	}

	public void SetAnimatorVelocityX(float x)
	{
		if (_hasXSpeedAnimParam)
		{
			// The X speed is flipped when facing left, so the animator sees speed relative to
			// facing.
			_animator.SetFloat(AnimatorConstants.XSpeed, x.FlipIfNeeded(!IsFacingRight()));
		}
	}

	public void SetAnimatorVelocityY(float y)
	{
		if (_hasYSpeedAnimParam)
		{
			_animator.SetFloat(AnimatorConstants.YSpeed, y);
		}
	}

	public virtual IEnumerator CancelIntoNewActionCoroutine(Action action)
	{
		EndAnimation(cancelled: true);
		// The current animation ends as cancelled and attacker hit stop is cleared. Waiting to the
		// end of the frame lets those changes settle before the new action starts.
		SetState(PhysicalStateEnum.AttackerHitStop, state: false);
		yield return new WaitForEndOfFrame();
		action();
	}

	public void EndAnimation(bool cancelled = true)
	{
		if (_animationController != null)
		{
			_animationController.EndAnimation(cancelled);
		}
		// Ending any animation also clears a pending Shapeshifting state.
		if (IsState(PhysicalStateEnum.Shapeshifting))
		{
			SetState(PhysicalStateEnum.Shapeshifting, state: false);
		}
	}

	protected override void StartHitStop(PhysicalStateEnum hitStopState)
	{
		base.StartHitStop(hitStopState);
		if (_animationController != null)
		{
			// Each hit stop start pushes one animation pause and each end pops one, so the two
			// calls must stay paired.
			_animationController.PushPause();
		}
	}

	protected override void EndHitStop()
	{
		base.EndHitStop();
		if (_animationController != null)
		{
			_animationController.PopPause();
		}
	}

	protected override float GetAttackerHitStopDuration(TargetTypeEnum targetType)
	{
		// Target types other than these three give no attacker hit stop.
		float result = 0f;
		switch (targetType)
		{
		case TargetTypeEnum.Actor:
			result = TimeConstants.AttackerHitStop_ActorVsActor;
			break;
		case TargetTypeEnum.Bullet:
			result = TimeConstants.AttackerHitStop_ActorVsBullet;
			break;
		case TargetTypeEnum.WeakPoint:
			result = TimeConstants.AttackerHitStop_ActorVsWeakPoint;
			break;
		}
		return result;
	}
}
