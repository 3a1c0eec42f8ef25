/*
 * Runs a homing ultimate. Activate takes over from the player's old form, sets an attack count and
 * a starting speed, and heads for a random target. Each physics update re-centres two camera-sized
 * boxes grown by different margins; leaving the exit box teleports the form to the next corner of
 * the re-entry box and retargets it, and speed grows on each retarget up to maxSpeed. After the
 * last attack the form makes a finishing run from the left edge toward a landing point under the
 * camera centre, and it finishes once its distance to that point starts growing.
 */
using UnityEngine;

public class UltimateHomingForm : UltimatePlayerForm
{
    [Tooltip("Target types that this player chases, in preferential order.")]
    public TargetTypeEnum[] targetTypes;

    [Tooltip("Offset from the target's center that the form will actually home in.")]
    public Vector2 targetPositionOffset;

    [Tooltip("When the ultimate ends, move the form to a position at ground height plus this.")]
    public float landingYOffset;

    [Tooltip("When the ultimate ends, the original form will fall to the ground with this gravity scale as it retracts.")]
    public float retractGravityScale;

    [Tooltip("Number of attacks to perform.")]
    public int numAttacks = 15;

    [Tooltip("Initial movement speed.")]
    public float startSpeed = 100f;

    [Tooltip("Speed to add with each subsequent attack.")]
    public float speedBonusPerAttack = 30f;

    [Tooltip("Speed will not increase above this limit.")]
    public float maxSpeed = 400f;

    [Tooltip("How far from the camera edge should the form venturebefore turning around")]
    public Vector2 teleportFromMargin = new Vector2(10f, 5f);

    [Tooltip("How far from the camera edge should the form be teleported to when turning around")]
    public Vector2 teleportToMargin = new Vector2(5f, 2f);

    private ActionSceneManager _actionSceneManager;
    private int _remainingAttacks;
    protected float _currentSpeed;
    private Vector2 _originalPosition;
    protected Vector2 _targetPosition;
    private float _endPointDistance;
    private Bounds _teleportFromBounds;
    private Bounds _teleportToBounds;
    protected bool _finishing;
    /// <summary>
    /// Index of the re-entry box corner used by the next Teleport, cycling 0 to 3.
    /// </summary>
    private int _nextCorner;

    protected override void Initialize()
    {
        base.Initialize();
        _actionSceneManager = Managers.ActionScene;
        _teleportFromBounds = _cameraManager.GetCameraBounds();
        _teleportToBounds = _cameraManager.GetCameraBounds();
        _teleportFromBounds.Expand((Vector3)teleportFromMargin);
        // Bounds.Expand grows the total size by the margin, so each side moves out by half: the
        // default margins put the exit edge 5 units outside the camera horizontally and the
        // re-entry edge 2.5 units.
        _teleportToBounds.Expand((Vector3)teleportToMargin);
        _targetManager = Managers.Target;
    }

    public override void Activate()
    {
        base.Activate();
        _remainingAttacks = numAttacks;
        _currentSpeed = startSpeed;
        // Kept as the fallback target when no target is found, and reported as the track position.
        _originalPosition = transform.position;
        _finishing = false;
        Retarget();
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        // Only the centres follow the camera; the sizes stay as set in Initialize.
        _teleportFromBounds.center = _cameraManager.GetCameraBounds().center;
        _teleportToBounds.center = _teleportFromBounds.center;

        if (_finishing)
        {
            float distance = Vector2.Distance(GetPosition(), _targetPosition);
            // The run ends on the first update where the distance grew, meaning the form has
            // passed its closest approach; the initial int.MaxValue keeps the first check from
            // ending it.
            if (distance > _endPointDistance)
            {
                FinishForm();
            }
            _endPointDistance = distance;
        }

        // Leaving the exit box is what triggers each new attack. This also happens while
        // finishing, and that restarts the finishing run from the left edge.
        if (!_teleportFromBounds.Contains(transform.position))
        {
            Teleport();
            Retarget();
        }
    }

    private void Retarget()
    {
        if (_remainingAttacks > 0)
        {
            NextAttack();
        }
        else
        {
            GoToFinish();
        }

        Vector2 direction = _targetPosition - GetPosition();
        // A zero direction, when the target is at the current position, falls back to moving
        // straight up.
        if (direction.magnitude > 0f)
        {
            SetVelocity(direction.normalized * _currentSpeed, HitStopInteractionEnum.ApplyAfterHitStop);
        }
        else
        {
            SetVelocity(_currentSpeed * Vector2.up, HitStopInteractionEnum.ApplyAfterHitStop);
        }

        SetFacingRight(GetVelocity().x > 0f, false);
        // The velocity angle minus 90 is mirrored by facing before being applied as a clamped
        // rotation.
        float rotation = DirectionUtils.VectorToAngle180(GetVelocity()) - 90f;
        TransformExtensions.SetClampedRotation(transform, NumberExtensions.FlipIfNeeded(rotation, IsFacingRight()));

        // Speed grows after it is applied. With the defaults, legs move at 100, 130, 160 and so
        // on, and they reach the 400 cap from the eleventh leg on.
        _currentSpeed += speedBonusPerAttack;
        _currentSpeed = Mathf.Min(_currentSpeed, maxSpeed);
    }

    protected virtual void NextAttack()
    {
        // Each call uses up one attack, even when no target is found.
        _remainingAttacks--;
        ITarget target = _targetManager.GetRandomTarget(GetEntity().GetFaction(), targetTypes, false, null);
        if (target != null)
        {
            _targetPosition = target.GetCenter() + targetPositionOffset;
            return;
        }
        _targetPosition = _originalPosition;
    }

    protected virtual void GoToFinish()
    {
        // The finishing run starts at the left edge of the re-entry box, at its vertical centre,
        // and moves at startSpeed because Retarget applies the speed after this.
        SetPosition(new Vector2(_teleportToBounds.min.x, _teleportToBounds.center.y));
        _currentSpeed = startSpeed;
        _finishing = true;
        _targetPosition.x = _cameraManager.GetCenter().x;
        _targetPosition.y = _actionSceneManager.GetBaseSpawnHeight(MobilityType.Ground, _targetPosition.x);
        _targetPosition.y += landingYOffset;
        // The landing point is the ground spawn height at the camera's centre x plus
        // landingYOffset, capped to the re-entry box's vertical range.
        _targetPosition.y = NumberExtensions.Cap(_targetPosition.y, _teleportToBounds.min.y, _teleportToBounds.max.y);
        _endPointDistance = int.MaxValue;
    }

    protected virtual void Teleport()
    {
        // Corners cycle through min/min, max/min, max/max and min/max as x/y pairs; _nextCorner is
        // never reset, so the cycle carries over between activations.
        float x = _nextCorner == 0 || _nextCorner == 3 ? _teleportToBounds.min.x : _teleportToBounds.max.x;
        float y = _nextCorner == 0 || _nextCorner == 1 ? _teleportToBounds.min.y : _teleportToBounds.max.y;
        SetPosition(new Vector2(x, y));
        _nextCorner = (_nextCorner + 1) % 4;
    }

    public override Vector2 GetTrackPosition()
    {
        return _originalPosition;
    }

    /// <summary>
    /// Left empty so the base form's speed cap does not apply to this form.
    /// </summary>
    protected override void CapMaxSpeed()
    {
    }

    protected override void FinishForm()
    {
        base.FinishForm();
        // After reverting, the old form falls with retractGravityScale as it retracts.
        _oldForm.SetGravity(retractGravityScale);
    }
}
