/*
 * Turns a stationary AI form toward its target in steps limited by turnSpeed, snaps the result to
 * the nearest configured angle, and feeds that angle's index to the animator and its angle to
 * every child gun. At initialization, each configured angle's aim clip and optional shoot clip
 * replace the generic turret clips at the same index in the animator's override controller.
 * Turning pauses while any gun is shooting or while the entity cannot attack. Stun vulnerability
 * comes from the inspector field instead of the base form.
 */
using System;
using UnityEngine;

public class TurretForm : AIForm
{
    [Tooltip("Angles that this turret can shoot at.")]
    public TurretAngle[] angles;

    [Tooltip("Turning speed of this turret, in degrees per second.")]
    public float turnSpeed = 90f;

    [Tooltip("How vulnerable this turret is to attack stun.")]
    public VulnerabilityStrength stunVulnerability = VulnerabilityStrength.Normal;

    private AnimationManager _animationManager;
    private AIGun[] _guns;
    private AITargeting _targeting;
    /// <summary>
    /// Continuous facing angle, which is kept separate from the snapped angle the guns receive.
    /// </summary>
    private float _currentAngle;
    private float _targetAngle;
    private int _currentAngleIndex = -1;
    private float _angleDifference = float.MaxValue;

    protected override void Initialize()
    {
        base.Initialize();
        _animationManager = Managers.Animation;
        _targeting = GetComponent<AITargeting>();
        _guns = GetComponentsInChildren<AIGun>();
        OverrideAnimations();
    }

    private void OverrideAnimations()
    {
        // The runtime controller is cast, so the animator must use an AnimatorOverrideController.
        AnimatorOverrideController controller = (AnimatorOverrideController)_animator.runtimeAnimatorController;
        AnimationClipOverrides overrides = new AnimationClipOverrides(controller);
        bool changed = false;

        for (int i = 0; i < angles.Length; i++)
        {
            // Entry i of angles pairs with generic clip i, so the order of angles must match the
            // order of the generic clips.
            AnimationClip aimClip = _animationManager.GetGenericTurretAimClip(i);
            if (overrides.Override(aimClip, angles[i].aim))
            {
                Log.Warn("Added clip override: " + aimClip.name + " => " + angles[i].aim.name);
                changed = true;
            }

            if (angles[i].shoot != null)
            {
                AnimationClip shootClip = _animationManager.GetGenericTurretShootClip(i);
                if (overrides.Override(shootClip, angles[i].shoot))
                {
                    Log.Warn("Added clip override: " + shootClip.name + " => " + angles[i].shoot.name);
                    changed = true;
                }
            }
        }

        // Overrides are applied once, and only when at least one clip actually changed.
        if (changed)
        {
            controller.ApplyOverrides(overrides);
        }
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (CanTurn())
        {
            UpdateAngle();
        }
    }

    private bool CanTurn()
    {
        bool canTurn = true;
        // The loop stops at the first gun that is shooting.
        for (int i = 0; i < _guns.Length && canTurn; i++)
        {
            canTurn = !_guns[i].IsShooting();
        }
        canTurn = canTurn && GetEntity().CanAttack() == CanAttackEnum.Enabled;
        return canTurn;
    }

    private void UpdateAngle()
    {
        Vector2 toTarget = _targeting.GetDistanceToTarget();
        _targetAngle = DirectionUtils.VectorToAngle360(toTarget);
        // Example: at 90 degrees per second and a fixed step of 0.02 seconds, the turret turns at
        // most 1.8 degrees per physics update.
        _currentAngle = DirectionUtils.TurnAngleTowards(_currentAngle, _targetAngle, turnSpeed * Time.fixedDeltaTime);
        UpdateCurrentAngleIndex();
        _animator.SetInteger(AnimatorConstants.Angle, _currentAngleIndex);
        for (int i = 0; i < _guns.Length; i++)
        {
            // Every gun gets the snapped angle of the chosen entry, not the continuous one.
            _guns[i].angle = angles[_currentAngleIndex].angle;
        }
    }

    private void UpdateCurrentAngleIndex()
    {
        _angleDifference = int.MaxValue;
        _currentAngleIndex = -1;
        for (int i = 0; i < angles.Length; i++)
        {
            float difference = DirectionUtils.ClosestAngleDif(angles[i].angle, _currentAngle);
            // The entry with the smallest ClosestAngleDif to the current angle wins; strict
            // less-than keeps the earlier index on ties.
            if (difference < _angleDifference)
            {
                _angleDifference = difference;
                _currentAngleIndex = i;
            }
        }
    }

    public override bool IsMobile()
    {
        return false;
    }

    public override VulnerabilityStrength GetVulnerability(VulnerabilityType type)
    {
        if (type == VulnerabilityType.Stun)
        {
            return stunVulnerability;
        }
        return base.GetVulnerability(type);
    }

    [Serializable]
    public class TurretAngle
    {
        [Tooltip("Angle of the turret.")]
        public int angle;

        [Tooltip("Animation clip of the turret aiming at that angle.")]
        public AnimationClip aim;

        [Tooltip("Animation clip of the turret shooting at that angle.")]
        public AnimationClip shoot;
    }
}
