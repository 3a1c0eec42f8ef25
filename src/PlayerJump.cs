/*
 * Handles a player form's jumping: ground, midair and underwater jumps, short hops on early
 * release, fast-falls, dropping through platforms, wall jumps, and stomping enemies with an
 * optional bounce. Jump count, jump speed and the hover abilities are read once from the module
 * handler's AdjustValue. DoPhysicsUpdate handles queued jump presses, checking drop-down, then
 * fast-fall, then a jump or short hop. It refills midair jumps once grounded. FixedUpdate
 * separately applies hover or underwater thrust while jump is held. Stomp damage is reduced for a
 * short time after a fast-fall starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerJump : BasePlayerFormComponent, IActorControlComponent
{
    private const float FastFallSpeed = 30f;
    private const float FastFallCooldown = 0.5f;
    private const float FastFallStompSpeedPenalty = 15f;
    private const float FastFallPenaltyExpiration = 0.4f;
    /// <summary>
    /// With a ceiling of 0, air hover can slow a descent to a standstill but never lifts the form.
    /// </summary>
    private const float MaxHoverVelocity = 0f;
    private const float HoverAcceleration = 100f;
    private const float MaxUpwardHoverVelocity = 10f;
    private const float MaxDownwardHoverVelocity = -10f;
    private const float WaterHoverAcceleration = 200f;
    private const float MinEnemyStompSpeed = 0.1f;
    private const float StompedOnEnemyHitstopDurationFactor = 0.8f;
    private const float LandingCrouchDurationMinimum = 0.3f;
    private const float DropDownDuration = 0.2f;
    private const float UnderwaterDropDownDuration = 0.4f;
    /// <summary>
    /// Counted per airborne stretch, since the set is cleared on landing.
    /// </summary>
    private const int StompedEnemiesForAchievement = 4;

    [Tooltip("Vertical speed applied to the jump.")]
    public float jumpSpeed = 15f;
    [Tooltip("Maximum amount of times the character can jump in midair.")]
    public int maxMidairJumps;
    [Tooltip("Multiplier for the damage that the character causes when stomping on enemies or structures.")]
    public float stompDamageMultiplier = 1f;
    [Tooltip("Horizontal speed applied when wall jumping straight up.")]
    public Vector2 upWallJumpSpeed = new Vector2(0f, 10f);
    [Tooltip("Horizontal speed applied when wall jumping away from the wall.")]
    public Vector2 awayWallJumpSpeed = new Vector2(5f, 10f);
    [Tooltip("Sound to be played when the character jumps.")]
    public AudioClip jumpSound;
    [Tooltip("Sound to be played when the character fast-falls.")]
    public AudioClip fastFallSound;

    private JumpThrusterArray _thrusters;
    private JumperGroundable _groundable;
    /// <summary>
    /// Module-adjusted copies of the inspector values, fixed at initialization.
    /// </summary>
    private int _maxAdjustedMidairJumps;
    private float _adjustedJumpSpeed;
    private bool _canHoverInAir;
    private bool _canHoverInWater;

    private int _midairJumpsAvailable;
    private bool _inertiaDampened;
    private bool _fastFalling;
    private float _lastFastFallTime;
    /// <summary>
    /// Allows only one bouncing stomp per fixed update. It is set in LandOnEnemy and reset at the
    /// end of FixedUpdate.
    /// </summary>
    private bool _bouncedThisUpdate;
    /// <summary>
    /// Enemies bounced off since the form was last grounded.
    /// </summary>
    private HashSet<ActorEntity> _stompedEnemies = new HashSet<ActorEntity>();

    protected override void Initialize()
    {
        base.Initialize();
        _groundable = _form.GetComponentInChildren<JumperGroundable>();
        _thrusters = _form.GetComponentInChildren<JumpThrusterArray>(false);
        _maxAdjustedMidairJumps = maxMidairJumps;
        _adjustedJumpSpeed = jumpSpeed;
        PlayerFormModuleHandler modules = _form.GetComponent<PlayerFormModuleHandler>(false);
        if (modules != null)
        {
            _maxAdjustedMidairJumps = modules.AdjustValue(ModulableValueType.ExtraJumps, _maxAdjustedMidairJumps);
            _adjustedJumpSpeed = modules.AdjustValue(ModulableValueType.JumpSpeed, _adjustedJumpSpeed);
            // The hover abilities are enabled when any module raises the value above 0.
            _canHoverInAir = modules.AdjustValue(ModulableValueType.Hover, 0) > 0;
            _canHoverInWater = modules.AdjustValue(ModulableValueType.UnderwaterMovement, 0) > 0;
        }
    }

    void FixedUpdate()
    {
        // Thrusters are cut on the ground, or whenever the entity's state forbids them.
        if (_form.IsGrounded() || !_entity.GetState().CanUseThrusters())
        {
            if (_thrusters != null && _thrusters.GetThrusterState() != ThrusterStateEnum.Off)
            {
                _thrusters.CutThrusters();
            }
        }
        else
        {
            if (_entity.GetInput().IsButtonHeld(InputActionEnum.Jump))
            {
                // When both abilities apply, underwater movement takes precedence over air hover.
                if (_canHoverInWater && IsUnderwater())
                {
                    ProcessUnderwaterMovement();
                }
                else if (_canHoverInAir)
                {
                    ProcessHoverMovement();
                }
            }
        }
        _bouncedThisUpdate = false;
    }

    private void ProcessUnderwaterMovement()
    {
        Vector2 velocity = _form.GetVelocity();
        if (_thrusters != null)
        {
            _thrusters.WaterHover();
        }
        float verticalTarget = 0f;
        // Down, neutral and up on the vertical axis select targets of -10, 0 and +10.
        switch (_entity.GetInput().GetAxes().y)
        {
            case -1:
                verticalTarget = MaxDownwardHoverVelocity;
                break;
            case 0:
                verticalTarget = 0f;
                break;
            case 1:
                verticalTarget = MaxUpwardHoverVelocity;
                break;
        }
        // Only speeds the form up toward the target; faster upward motion is left alone. At a 0.02
        // s fixed step, velocity rises by 4 per step.
        if (velocity.y < verticalTarget)
        {
            velocity.y = Mathf.Min(verticalTarget, velocity.y + Time.fixedDeltaTime * WaterHoverAcceleration);
            _form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
        }
    }

    private void ProcessHoverMovement()
    {
        Vector2 velocity = _form.GetVelocity();
        if (_thrusters != null)
        {
            _thrusters.Hover();
        }
        // Holding down lowers the target to -10, otherwise it is 0. At a 0.02 s fixed step,
        // velocity rises by 2 per step toward the target.
        float verticalTarget = _entity.GetInput().GetAxes().y < 0 ? MaxDownwardHoverVelocity : MaxHoverVelocity;
        if (velocity.y < verticalTarget)
        {
            velocity.y = Mathf.Min(verticalTarget, velocity.y + Time.fixedDeltaTime * HoverAcceleration);
            _form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
        }
    }

    private bool IsUnderwater()
    {
        return _form.GetSubmersion() > PhysicsConstants.SubmersionLimit_Underwater;
    }

    public bool DoPhysicsUpdate()
    {
        bool executed = false;
        
        if (_form.IsOnDropDownPlatform())
        {
            // On a drop-down platform, a jump press with the stick down drops through instead of
            // jumping, and the press is consumed.
            var jumpButton = _entity.GetInput().PeekButton(InputActionEnum.Jump);
            if (jumpButton != null && jumpButton.joystick.y < 0f)
            {
                _entity.GetInput().DequeueButton(InputActionEnum.Jump);
                StartCoroutine(DropDownCoroutine());
                executed = true;
            }
        }

        if (ShouldFastFall())
        {
            _entity.GetInput().DequeueButton(InputActionEnum.Jump);
            FastFall();
            executed = true;
        }

        // A jump is tried only if no drop-down or fast-fall took the press, the form can move, and
        // it is neither clinging nor already dropping.
        if (!executed && _form.CanMove() && !_entity.IsClung() && !_groundable.IsDroppingDown())
        {
            executed = TryJump();

            // Releasing jump while rising halves upward speed. The dampened flag limits this to
            // once per jump.
            if (!executed && _entity.GetInput().DequeueButtonRelease(InputActionEnum.Jump) != null &&
                _form.GetVelocity().y > 0 && !_inertiaDampened)
            {
                CutShortJump();
            }
        }

        // Landing restores midair jumps, ends any fast-fall and resets the stomp streak.
        if (_form.IsGrounded())
        {
            _midairJumpsAvailable = _maxAdjustedMidairJumps;
            StopFastFall();
            _stompedEnemies.Clear();
        }
        return executed;
    }

    private bool TryJump()
    {
        bool executed = false;
        if (_entity.GetInput().PeekButton(InputActionEnum.Jump) != null)
        {
            // Ground jumps and underwater jumps do not spend a midair jump.
            if (_form.IsGrounded())
            {
                executed = true;
            }
            else if (_canHoverInWater && IsUnderwater())
            {
                executed = true;
            }
            else if (_midairJumpsAvailable > 0)
            {
                executed = true;
                _midairJumpsAvailable--;
            }
            if (executed)
            {
                Jump();
                // The press is dequeued only when a jump happened; otherwise it stays queued for
                // later updates.
                _entity.GetInput().DequeueButton(InputActionEnum.Jump);
            }
        }
        return executed;
    }

    private void CutShortJump()
    {
        Vector2 velocity = _form.GetVelocity();
        // An upward speed of 12 becomes 6.
        velocity.y *= 0.5f;
        _form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
        _inertiaDampened = true;
        if (_thrusters != null)
        {
            _thrusters.CutJump();
        }
    }

    private bool ShouldFastFall()
    {
        return _entity.GetInput().GetAxes().y < 0 &&
               _entity.GetInput().PeekButton(InputActionEnum.Jump) != null &&
               !_fastFalling &&
               _lastFastFallTime < Time.time - FastFallCooldown &&
               !_form.IsGrounded() &&
               !_entity.IsClung();
    }

    private void FastFall()
    {
        Vector2 velocity = _form.GetVelocity();
        // Downward speed is set to 30 regardless of the current vertical velocity.
        velocity.y = -FastFallSpeed;
        _form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
        _audioManager.Play(fastFallSound, gameObject);
        _form.StartAfterimageGeneration();
        _fastFalling = true;
        _lastFastFallTime = Time.time;
    }

    private void StopFastFall()
    {
        if (_fastFalling)
        {
            _fastFalling = false;
            _form.StopAfterimageGeneration();
        }
    }

    private void Jump()
    {
        Vector2 velocity = _form.GetVelocity();
        velocity.y = _adjustedJumpSpeed;
        _form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
        _audioManager.Play(jumpSound, gameObject);
        if (_form.IsGrounded())
        {
            _form.SpawnJumpEffect(_adjustedJumpSpeed);
        }
        // Marks the form airborne immediately after the jump velocity is applied.
        _form.SetGrounded(false);
        _inertiaDampened = false;
        if (_thrusters != null)
        {
            // A jump speed raised by modules above the base value triggers the super jump thruster
            // effect.
            if (_adjustedJumpSpeed > jumpSpeed)
            {
                _thrusters.SuperJump();
            }
            else
            {
                _thrusters.Jump();
            }
        }
    }

    private IEnumerator DropDownCoroutine()
    {
        _groundable.EnableDropDown(true);
        // The drop-through window blends from 0.2 s to 0.4 s with submersion; half submerged gives
        // 0.3 s.
        yield return new WaitForSeconds(Mathf.Lerp(DropDownDuration, UnderwaterDropDownDuration, _form.GetSubmersion()));
        _groundable.EnableDropDown(false);
    }
    
    public void LandOnEnemy(ActorEntity enemy, bool bounce)
    {
        // Ignored if a bounce already happened this fixed update, the enemy has no health, or the
        // entity's state forbids stomping.
        if (!_bouncedThisUpdate && enemy.GetHealth() > 0 && _entity.GetState().CanStomp())
        {
            // Vertical closing speed: the enemy's velocity minus this form's last velocity.
            // Falling at -12 onto a still enemy gives 12.
            float speed = (enemy.GetActiveForm().GetVelocity() - _form.GetLastVelocity()).y;
            if (speed > MinEnemyStompSpeed && DamageUtils.CanHurt(_entity, enemy, true) && !_entity.IsClung())
            {
                ActualDamage damage = _form.GetStompDamage(speed);
                DamageUtils.Hurt(_entity, enemy, damage, (Vector2)(enemy.transform.position - transform.position), true, true, true);
                if (bounce)
                {
                    // The flag is set immediately, while the bounce itself happens in the
                    // coroutine after any landing crouch.
                    _bouncedThisUpdate = true;
                }
                StartCoroutine(LandOnEnemyCoroutine(enemy, speed, bounce));
            }
        }
    }

    private IEnumerator LandOnEnemyCoroutine(ActorEntity enemy, float speed, bool bounce)
    {
        StopFastFall();
        float crouchDuration = _form.GetLandingCrouchDuration(speed);
        // Only crouches longer than 0.3 s freeze both sides, and the enemy is held for 80% of the
        // crouch.
        if (crouchDuration > LandingCrouchDurationMinimum)
        {
            enemy.GetActiveForm().HitStop(false, crouchDuration * StompedOnEnemyHitstopDurationFactor);
            _form.SetState(PhysicalStateEnum.AttackerHitStop, true);
            _form.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
            yield return _form.LandCoroutine(speed);
            _form.SetState(PhysicalStateEnum.AttackerHitStop, false);
        }
        if (bounce)
        {
            BounceOffEnemy();
            AddStompedEnemy(enemy);
        }
    }

    private void BounceOffEnemy()
    {
        Vector2 velocity = _form.GetVelocity();
        velocity.y = _adjustedJumpSpeed;
        if (_entity.GetInput().IsButtonHeld(InputActionEnum.Jump))
        {
            // Holding jump bounces at 1.2 times jump speed and allows a later short hop. Otherwise
            // the bounce is 0.8 times and marked dampened. A jump speed of 15 gives 18 or 12.
            velocity.y *= 1.2f;
            _inertiaDampened = false;
        }
        else
        {
            velocity.y *= StompedOnEnemyHitstopDurationFactor;
            _inertiaDampened = true;
        }
        _audioManager.Play(jumpSound, gameObject);
        _form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
    }
    
    public void WallJump(bool wallKicking)
    {
        bool facingRight = _form.IsFacingRight();
        Vector2 speed;
        if (wallKicking)
        {
            speed = awayWallJumpSpeed;
            // facingRight was read before this flip, so the flip does not change how the speed is
            // mirrored.
            _form.Flip(false);
        }
        else
        {
            speed = upWallJumpSpeed;
        }
        speed = speed.FlipIfNeeded(facingRight);
        _audioManager.Play(jumpSound, gameObject);
        // The wall-jump speed is added to the current velocity rather than replacing it.
        _form.SetVelocity(_form.GetVelocity() + speed, HitStopInteractionEnum.ApplyAfterHitStop);
        _inertiaDampened = false;
    }

    public int GetPriority()
    {
        return GameConstants.JumpPriority;
    }

    private void AddStompedEnemy(ActorEntity enemy)
    {
        _stompedEnemies.Add(enemy);
        if (_stompedEnemies.Count >= StompedEnemiesForAchievement)
        {
            Managers.Achievements.OnAchievement(AchievementEnum.JumpOnMultipleEnemies);
        }
    }

    public ActualDamage GetStompDamage(float speed)
    {
        if (_fastFalling)
        {
            // The penalty fades linearly over 0.4 s from the fast-fall start. At 0.1 s the factor
            // is 0.25 and the penalty 0.75, so speed drops by 11.25; after 0.4 s there is no
            // penalty.
            float penaltyFactor = (Time.time - _lastFastFallTime) / FastFallPenaltyExpiration;
            float penalty = Mathf.Max(0f, 1f - penaltyFactor);
            speed -= FastFallStompSpeedPenalty * penalty;
        }
        // Speed is converted to damage, multiplied, truncated to an int, then rounded to the stomp
        // damage step.
        int damage = ((int)(DamageConstants.StompDamageConverter.Convert(speed) * stompDamageMultiplier)).RoundToStep(DamageConstants.StompDamageRoundStep);
        return new ActualDamage(damage, damage, 0, AttackRangeType.Impact);
    }
}
