/*
 * Detects what a collider is standing on each physics step and keeps the grounded flag, the stored
 * surface hit, gravity direction and ground friction consistent. FixedUpdate casts the collider a
 * short distance down, toggles grounded through SetGrounded (no sooner than a minimum interval
 * after the last change) and raises onGroundedChange, then updates the stored surface, which
 * points the PhysicalObject's gravity into that surface. Platform interaction picks the object's
 * layer, switching between its original layer and the layer manager's platform or terrain layers.
 */
using System;
using UnityEngine;

public class Groundable : ShadowCaster {
    public enum PlatformInteractionEnum {
        Default,
        ForceIgnore,
        ForceCollide
    }

    /// <summary>
    /// Minimum seconds between grounded changes; a change found within 0.1 s of the last one is
    /// held back to a later step.
    /// </summary>
    private const float GroundableChangeMinTime = 0.1f;
    private const float GroundableCheckDepth = 0.1f;

    protected LayerManager _layerManager;
    protected Rigidbody2D _rigidbody;

    private PhysicalObject _physicalObject;
    /// <summary>
    /// Fixed buffer for cast hits, so at most ten hits are examined per step.
    /// </summary>
    private readonly RaycastHit2D[] _standingOnResults = new RaycastHit2D[10];
    private RaycastHit2D _standingBeforeOn;

    private bool _grounded;
    private bool _isOnDropDownPlatform;
    protected PlatformInteractionEnum _platformInteraction = PlatformInteractionEnum.Default;
    private float _groundFriction;
    protected int _originalLayer;
    public event Action<bool, bool> onGroundedChange;

    private float _lastGroundedChangeTime;
    private Vector2 _lastLandingVelocity;

    protected override void Initialize() {
        base.Initialize();

        _layerManager = Managers.Layer;
        _rigidbody = GetComponentInParent<Rigidbody2D>();
        _physicalObject = GetComponentInParent<PhysicalObject>();

        // Recorded so Default platform interaction can restore the layer the object started on.
        _originalLayer = gameObject.layer;
    }

    public void SetPhysicsMaterial(PhysicsMaterial2D material) {
        EnsureInitialized();

        // A material is assigned only when none is set; an existing different material is kept and
        // reported as an error rather than replaced.
        if (_collider.sharedMaterial == null) {
            _collider.sharedMaterial = material;
        }

        if (_collider.sharedMaterial != material) {
            Log.Err("Wrong material on " + transform.parent.name + "'s groundable: should be null or " + material.name);
        }
    }

    protected virtual void FixedUpdate() {
        RaycastHit2D standingOn = GetStandingOn();
        bool nowGrounded = standingOn.collider != null;
        if (ShouldChangeGrounded(nowGrounded)) {
            // The drop-down check runs only when grounded, because IsDropDownPlatform reads the
            // hit's collider.
            SetGrounded(nowGrounded, nowGrounded && IsDropDownPlatform(standingOn), true);
        }

        if (ShouldChangeStandingOn(standingOn)) {
            // Counts as standing only if grounded after the check above and the cast hit
            // something; a hit during the grounding delay is stored as no surface.
            SetStandingOn(_grounded && standingOn.collider != null, standingOn);
        }

        // Cleared every step, so GetLandingVelocity is nonzero only between a collision callback
        // and the next FixedUpdate.
        _lastLandingVelocity = Vector2.zero;
    }

    private bool ShouldChangeStandingOn(RaycastHit2D standingNowOn) {
        bool standingOnAnything = standingNowOn.collider != null;
        // An update is needed when the grounded flag disagrees with the cast, or the normal or
        // collider differs from the stored hit, so moving onto a different slope of the same
        // collider also counts.
        return _grounded != standingOnAnything || _standingBeforeOn.normal != standingNowOn.normal || _standingBeforeOn.collider != standingNowOn.collider;
    }

    protected virtual void SetStandingOn(bool standingOnAnything, RaycastHit2D standingNowOn) {
        _standingBeforeOn = standingOnAnything ? standingNowOn : new RaycastHit2D();
        // Gravity points into the surface; e.g. a normal of (0, 1) gives gravity (0, -1), and
        // losing the surface restores straight down.
        _physicalObject.SetGravityDirection(standingOnAnything ? -standingNowOn.normal : Vector2.down);
        _groundFriction = standingOnAnything ? standingNowOn.collider.friction : 0;

        if (standingOnAnything) {
            Debug.DrawLine(_rigidbody.GetPosition(), standingNowOn.collider.bounds.center);
        }
    }

    private bool IsDropDownPlatform(RaycastHit2D ground) {
        return ground.collider.gameObject.GetPlatformType().IsDropDown();
    }

    protected virtual bool ShouldChangeGrounded(bool nowGrounded) {
        // Requires both a real change and the interval: grounded at t = 1.00 cannot be undone
        // until t is above 1.10.
        return IsGrounded() != nowGrounded && Time.time > _lastGroundedChangeTime + GroundableChangeMinTime;
    }

    public virtual void OnStateChanged(PhysicalStateEnum state, bool enabled) {
        if (state == PhysicalStateEnum.Thrown) {
            // Thrown objects are forced to collide with platforms; leaving the thrown state
            // returns to the default layer.
            SetPlatformInteraction(enabled ? PlatformInteractionEnum.ForceCollide : PlatformInteractionEnum.Default);
        }
    }

    protected void UpdateLayer() {
        switch (_platformInteraction) {
            case PlatformInteractionEnum.Default:
                gameObject.layer = _originalLayer;
                break;
            case PlatformInteractionEnum.ForceCollide:
                gameObject.layer = _layerManager.GetPlatformGroundableLayer();
                break;
            case PlatformInteractionEnum.ForceIgnore:
                gameObject.layer = _layerManager.GetTerrainGroundableLayer();
                break;
        }
    }

    public bool IsGrounded() {
        return _grounded;
    }

    public bool IsOnDropDownPlatform() {
        return _isOnDropDownPlatform;
    }

    public virtual void SetGrounded(bool grounded, bool onDropDownPlatform, bool react) {
        EnsureInitialized();
        // A redundant set is logged but still applied, including the change time and the event.
        if (_grounded == grounded) {
            Log.Err("Redundant setting of grounded to " + grounded);
        }

        _grounded = grounded;
        _isOnDropDownPlatform = onDropDownPlatform;
        _lastGroundedChangeTime = Time.time;

        // Listeners receive the new grounded value and the react flag passed by the caller.
        if (onGroundedChange != null) {
            onGroundedChange(grounded, react);
        }
    }

    public Collider2D[] GetAllStandingOn(LayerMask mask, float depth) {
        Vector2 extents = _collider.bounds.extents;
        // Shifts the box down by depth times the collider's full height; e.g. extents.y = 0.5 and
        // depth = 0.1 move the centre 0.1 down, keeping the collider's full size.
        Vector2 offset = _collider.bounds.center + Vector3.down * depth * extents.y * 2;
        Debug.DrawLine(offset - extents, offset + extents);
        return Physics2D.OverlapBoxAll(offset, extents * 2, 0, mask);
    }

    public virtual RaycastHit2D GetStandingOn() {
        RaycastHit2D closest = new RaycastHit2D();
        // Casts the collider 0.1 units down; only a hit whose collider is also touching this one
        // counts, so surfaces merely within cast range are ignored.
        int resultsCount = _collider.Cast(Vector2.down, _standingOnResults, GroundableCheckDepth);

        // Stops at the first qualifying hit in the results buffer.
        for (int i = 0; i < resultsCount && closest.collider == null; i ++) {
            if (_standingOnResults[i].collider != null && Physics2D.IsTouching(_collider, _standingOnResults[i].collider)) {
                closest = _standingOnResults[i];
            }
        }

        return closest;
    }

    public Vector2 GetOffset() {
        return _collider.offset;
    }

    public void SetOffset(Vector2 offset) {
        _collider.offset = offset;
    }

    public Vector2 GetSize() {
        return _collider.GetSize();
    }

    public void SetSize(Vector2 size) {
        _collider.SetSize(size);
    }

    public float GetGroundFriction() {
        return _groundFriction;
    }

    public void SetPlatformInteraction(PlatformInteractionEnum interaction) {
        _platformInteraction = interaction;
        UpdateLayer();
    }

    public Vector2 GetLandingVelocity() {
        return _lastLandingVelocity;
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        // Relative velocity of the latest collision, read by GetLandingVelocity until the next
        // FixedUpdate clears it.
        _lastLandingVelocity = collision.relativeVelocity;
    }

    protected override void OnDisable() {
        base.OnDisable();
        // Forgets the stored surface so the first step after re-enabling compares against an empty
        // hit.
        _standingBeforeOn = new RaycastHit2D();
    }

    public virtual bool IsDroppingDown() {
        return false;
    }
}
