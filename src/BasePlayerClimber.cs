using UnityEngine;

/// <summary>
/// Allows the player to attach to surfaces and climb them.
/// 
/// To make something attachable, add a collider to a trigger that spans the length of the
/// climbable surface and give its layer the CLIMB option.
/// 
/// For surface edges, the trigger should be placed on the very edge. The user may still physically
/// walk past the edge to some degree, this is intended to smooth over the process. To do this, give
/// the trigger a "Left Edge" or "Right Edge" tag. Default behaviour makes attaching and detaching
/// from various surfaces smooth as long as they are lined up.
/// </summary>
public abstract class BasePlayerClimber : BasePlayerFormComponent, IActorControlComponent
{
	[Tooltip("Climb speed in units per second.")]
	public float climbSpeed = 10f;
	[Tooltip("Mask that determines what is a climbable surface.")]
	public LayerMask climbableSurfaces;
	[Tooltip("Prevent reattaching to the same surface for this long.")]
	public float minimumReattachTime = 0.2f;

	private const float AttachedGroundableWidth = 0.1f;

	/// <summary>
	/// Added at runtime rather than required in the prefab, so each climber owns exactly one carry
	/// mover.
	/// </summary>
	private CarryMovement _carryMovement;
	protected JumperGroundable _groundable;
	protected BoxCollider2D _climbCollider;

	private Collider2D _attachedSurface;
	private Collider2D _lastDetachedSurface;
	private float _lastDetachTime;
	private bool _droppingDown;

	private Vector2 _detachedGroundableSize;
	private Vector2 _detachedGroundableOffset;
	private Vector2 _attachedGroundableSize;
	private Vector2 _attachedGroundableOffset;

	private const float ClimbDownCheckDepth = 2f;

	private static readonly Vector2 ClimbDownBoost = new Vector2(0, -1);

	private const float ForcefulDetachMinUpwardSpeed = 15f;

	protected override void Initialize()
	{
		base.Initialize();
		_groundable = _form.GetComponentInChildren<JumperGroundable>();
		_climbCollider = GetComponent<BoxCollider2D>();
		_carryMovement = gameObject.AddComponent<CarryMovement>();
		_detachedGroundableOffset = _groundable.GetOffset();
		_detachedGroundableSize = _groundable.GetSize();
		// While clung, the groundable is narrowed to a thin strip centred on the climb collider's
		// x, keeping the detached height and y offset.
		_attachedGroundableOffset = new Vector2(_climbCollider.offset.x, _detachedGroundableOffset.y);
		_attachedGroundableSize = new Vector2(AttachedGroundableWidth, _detachedGroundableSize.y);
		_form.onActorEvent += OnEvent;
	}

	/**
     * @return Whether processing should stop.
     */
	public virtual bool DoPhysicsUpdate()
	{
		// Releasing down (joy.y at or above zero) clears the drop-down latch, so holding down
		// after a down-jump cannot reattach until the stick is let go.
		Vector2i joy = _entity.GetInput().GetAxes();
		if (joy.y >= 0)
		{
			_droppingDown = false;
		}

		// Carry movement runs before attach checks so a moving surface has already carried the
		// player when overlap is tested.
		_carryMovement.PhysicsUpdate();
		UpdateAttachStatus(joy);
		if (IsClung() && _form.CanMove())
		{
			ProcessClimbMovement(joy);
		}

		// Return false to allow other components to update this frame
		return false;
	}

	/// <summary>
	/// Force a detachment, if attached.
	/// </summary>
	public void Detach()
	{
		if (IsClung())
		{
			DetachFromSurface();
		}
	}

	private void UpdateAttachStatus(Vector2i joy)
	{
		if (IsClung())
		{
			CheckForcefulDetach(joy);
			if (IsClung())
			{
				CheckVoluntaryDetach();
			}
			return;
		}

		// Attach to nearby surface if not attached
		Collider2D newSurface = GetSurface(joy.x, joy.y);
		if (newSurface != null)
		{
			AttachToSurface(newSurface, joy);
		}
	}

	private void CheckVoluntaryDetach()
	{
		if (_form.CanMove())
		{
			ButtonPress jump = _entity.GetInput().DequeueButton(InputActionEnum.Jump, false);
			if (jump != null)
			{
				VoluntaryDetach(jump);
			}
		}
	}

	protected virtual void VoluntaryDetach(ButtonPress press)
	{
		DetachFromSurface();
		if (press.joystick.y < 0)
		{
			_droppingDown = true;
		}
	}

	/// <summary>
	/// Losing all overlap while holding up gives at least 15 units per second upward, popping the
	/// player over the top of the edge.
	/// </summary>
	private void CheckForcefulDetach(Vector2i joy)
	{
		Collider2D newSurface = GetNearbySurface();
		if (!newSurface)
		{
			DetachFromSurface();
			if (joy.y > 0)
			{
				Vector2 velocity = _form.GetVelocity();
				velocity.y = Mathf.Max(velocity.y, ForcefulDetachMinUpwardSpeed);
				_form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
			}
		}
		else if (_form.IsGrounded())
		{
			DetachFromSurface();
		}
		else if (_attachedSurface != newSurface)
		{
			_carryMovement.Detach();
			_attachedSurface = newSurface;
			_carryMovement.Attach(_attachedSurface);
		}
	}

	/// <summary>
	/// Returns null with no vertical input: attaching needs up, or down, which climbs down from
	/// standing ground or grabs in the air.
	/// </summary>
	protected virtual Collider2D GetSurface(float joyX, float joyY)
	{
		if (!_form.CanMove())
		{
			return null;
		}
		if (_droppingDown)
		{
			return null;
		}
		if (joyY > 0)
		{
			return GetNearbySurface();
		}
		if (joyY < 0)
		{
			return _form.IsGrounded() ? GetClimbDownSurface(joyX) : GetNearbySurface();
		}
		return null;
	}

	protected virtual void AttachToSurface(Collider2D surface, Vector2i joy, bool wasAttached = false)
	{
		_attachedSurface = surface;
		_carryMovement.Attach(_attachedSurface);

		// A swap between surfaces keeps clung state, velocity and groundable shape untouched.
		if (wasAttached)
		{
			return;
		}
		SetClung(true);
		_form.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);

		_groundable.SetOffset(_attachedGroundableOffset);
		_groundable.SetSize(_attachedGroundableSize);
		// Clearing grounded here keeps the next forceful-detach check from immediately releasing
		// the player.
		_form.SetGrounded(false);
	}

	protected virtual void DetachFromSurface()
	{
		// Remembered so the same surface is refused for minimumReattachTime after leaving it.
		_lastDetachedSurface = _attachedSurface;
		_lastDetachTime = Time.time;
		_attachedSurface = null;
		_carryMovement.Detach();

		SetClung(false);

		_groundable.SetOffset(_detachedGroundableOffset);
		_groundable.SetSize(_detachedGroundableSize);
	}

	/// <summary>
	/// Finds a surface that currently overlaps the player.
	/// </summary>
	private Collider2D GetNearbySurface()
	{
		Collider2D surface = null;
		// Dead players never find a surface, so a clung player with no health detaches on the next
		// check.
		if (_form.GetHealth() > 0)
		{
			Collider2D[] surfaces = Physics2D.OverlapBoxAll(_climbCollider.bounds.center, _climbCollider.bounds.size, 0f, climbableSurfaces);
			for (int i = 0; i < surfaces.Length && surface == null; i++)
			{
				if (CanClimbUp(surfaces[i]))
				{
					surface = surfaces[i];
				}
			}
		}
		return surface;
	}

	protected virtual bool CanClimbUp(Collider2D surface)
	{
		// Any other surface is accepted at once; the same one only strictly after the reattach
		// window, e.g. detach at 3.0 s with 0.2 s allows reattach after 3.2 s.
		return surface != _lastDetachedSurface || Time.time > _lastDetachTime + minimumReattachTime;
	}

	protected virtual Collider2D GetClimbDownSurface(float joyX)
	{
		// Looks up to 2 units below the feet for an edge trigger to climb down onto.
		Collider2D[] surfaces = _groundable.GetAllStandingOn(climbableSurfaces, ClimbDownCheckDepth);
		Collider2D surface = null;
		for (int i = 0; i < surfaces.Length && surface == null; i++)
		{
			if (CanClimbDown(surfaces[i]))
			{
				surface = surfaces[i];
			}
		}

		if (surface != null)
		{
			// Boost the player down to allow for mechanical precision
			_form.SetPosition(_form.GetPosition() + ClimbDownBoost);
		}

		return surface;
	}

	protected virtual bool CanClimbDown(Collider2D surface)
	{
		return true;
	}

	protected abstract void SetClung(bool clung);

	protected abstract void ProcessClimbMovement(Vector2i joy);

	/// <summary>
	/// Shares priority 30 with air walk and flight.
	/// </summary>
	public int GetPriority()
	{
		return GameConstants.MovementPriority;
	}

	public bool IsClung()
	{
		return _entity.IsClung();
	}

	public Collider2D GetAttachedTo()
	{
		return _attachedSurface;
	}

	private void OnEvent(ActorEventType eventType)
	{
		if (eventType == ActorEventType.ShapeshiftOutOf)
		{
			Detach();
		}
	}
}
