/*
 * Base for attacks. It decides whether an attack may start from the actor's attack permission, its
 * grab state, its ground, air or clinging state and a chosen variant. It then performs the attack
 * with optional ammo use, a pre-attack offset, velocity changes and an immediate shot.
 * ShouldPerform stores the selected variant in _currentVariant, which Perform, the animation
 * getters and the velocity code read, and OnEnded clears it. When ammo cannot be spent the attack
 * still runs, but with the no-ammo sound and animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Attack : BaseAnimatedAction
{
    [Tooltip("Is this attack performed while on the ground, midair, or climbing?")]
    public AttackTypeEnum type; 
    [Tooltip("If this is an air attack, the ground-based equivalent.")]
    public Attack groundEquivalent;
    /// <summary>
    /// Variant returned by the base SelectVariant and SelectEquivalentVariant, and the fallback
    /// used by PlayerAttack.
    /// </summary>
    public AttackVariant defaultVariant;
    [Tooltip("Is this attack a throw?")]
    public bool isThrow;
    [Tooltip("Does this attack use ammo?")]
    public bool useAmmo;
    [Tooltip("If it uses ammo, of what type?")]
    public int ammoType;
    [Tooltip("Sound that this attack makes if out of ammo.")]
    public AudioClip noAmmoSound;
    [Tooltip("How is the actor's velocity changed when attacking, if at all.")]
    public VelocityAdjustmentEnum velocityAdjustmentBehaviour;
    [Tooltip("Adjustment made to the velocity of the actor when attacking.")]
    public Vector2 velocityAdjustment;
    [Tooltip("Offset added to the attacker immediately before the attack.")]
    public Vector2 preAttackOffset;
    [Tooltip("If this attack makes the actor shoot, reference to the gun.")]
    public BaseGun gun;
    [Tooltip("If this attack makes the actor shoot immediately, angle of the shot.")]
    public int shootAngle = -1; 
    [Tooltip("Does this attack make the actor shoot immediately?")]
    public bool shootImmediately;

    protected BaseGrabController _grabController;
    /// <summary>
    /// Variant for the current performance, set in ShouldPerform or Perform and cleared in OnEnded;
    /// an air attack that names this one as groundEquivalent may also write it.
    /// </summary>
    protected AttackVariant _currentVariant;
    /// <summary>
    /// True when ammo could not be spent; it switches GetSound and GetAnimation to the no-ammo
    /// assets.
    /// </summary>
    private bool _playNoAmmo; 
    private Coroutine _velocityAdjustmentCoroutine;

    protected override void Initialize()
    {
        base.Initialize();
        _grabController = _form.GetComponent<BaseGrabController>(false);
    }

    public override bool ShouldPerform()
    {
        var should = base.ShouldPerform();       
        // Each check runs only if the previous ones passed, so SelectVariant, which may consume
        // input in subclasses, is reached only when every other condition holds.
        should = should && _entity.CanAttack() == CanAttackEnum.Enabled;
        should = should && IsValidGrabType();
        should = should && IsValidAttackType();
        if (should)
        {
            // The variant is kept so that Perform uses the same one instead of selecting again.
            _currentVariant = SelectVariant();
            should = _currentVariant != null;
        }
        return should;
    }

    protected bool IsValidGrabType()
    {
        // With no grab controller, or when not grabbing, only non-throw attacks qualify; while
        // grabbing, only throws do.
        return _grabController == null || !_grabController.IsGrabbing() ? !isThrow : isThrow;
    }

    protected bool IsValidAttackType()
    {
        bool isValid;
        bool isGrounded = _form.IsGrounded();
        bool isClung = _entity.IsClung();
        switch (type)
        {
            case AttackTypeEnum.Ground:
                isValid = isGrounded;
                break;
            case AttackTypeEnum.Air:
                isValid = !isGrounded && !isClung;
                break;
            case AttackTypeEnum.GroundAndAir:
                // This fails only when the actor is clung and not grounded; for example, airborne
                // and not clung gives true.
                isValid = isGrounded || !isClung;
                break;
            case AttackTypeEnum.Attached:
                isValid = isClung;
                break;
            default:
                Log.Err("Unknown attack type " + type);
                isValid = false;
                break;
        }
        return isValid;
    }

    public override void Perform()
    {
        // Perform can be reached without a prior ShouldPerform, so the variant is selected here if
        // missing.
        if (_currentVariant == null)
        {
            _currentVariant = SelectVariant();
            if (_currentVariant == null)
            {
                // The attack ends as cancelled first, so the cooldown starts and the parent is
                // told before the exception propagates.
                OnEnded(true);
                throw new System.Exception("Could not perform " + name + "; attack variant not set.");
            }
        }
        // This must be decided before base.Perform, which calls GetSound and GetAnimation; a
        // failed spend swaps assets but does not stop the attack.
        _playNoAmmo = false;
        if (useAmmo && !_entity.TrySpendAmmo(ammoType, false))
        {
            _playNoAmmo = true;
        }
        base.Perform();
        if (_entity.IsClung())
        {
            _form.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
        }
        if (preAttackOffset != Vector2.zero)
        {
            // The offset goes through FlipIfNeeded when the form is not facing right, then is
            // added to the position.
            _form.SetPosition(_form.GetPosition() + preAttackOffset.FlipIfNeeded(!_form.IsFacingRight()));
        }
        if (velocityAdjustmentBehaviour != VelocityAdjustmentEnum.None)
        {
            // The adjustment is applied once right away; ongoing behaviours then reapply it every
            // physics step until OnEnded stops the coroutine.
            AlterVelocity();
            if (velocityAdjustmentBehaviour.IsOngoing())
            {
                _velocityAdjustmentCoroutine = StartCoroutine(OngoingVelocityCoroutine());
            }
        }
        if (shootImmediately)
        {
            Shoot(shootAngle);
        }
    }

    private Vector2 GetVelocityAdjustment()
    {
        var adjustment = velocityAdjustment;
        if (velocityAdjustmentBehaviour == VelocityAdjustmentEnum.Replace_Directional)
        {
            // Only the configured length is kept and the direction comes from the variant: (3,4)
            // with a direction vector of (0,1) gives (0,5), and the base AttackVariant's zero
            // vector gives zero.
            adjustment = adjustment.magnitude * _currentVariant.GetDirectionVector();
        }
        adjustment = adjustment.FlipIfNeeded(!_form.IsFacingRight());
        return adjustment;
    }

    private IEnumerator OngoingVelocityCoroutine()
    {
        var wait = new WaitForFixedUpdate();
        while (true)
        {
            // The coroutine waits first, so the first reapplication follows the one Perform
            // already made; steps during hit stop are skipped.
            yield return wait;
            if (!_form.IsInHitStop())
            {
                AlterVelocity();
            }
        }
    }

    private void AlterVelocity()
    {
        _form.SetVelocity(PhysicsUtils.AdjustVelocity(velocityAdjustmentBehaviour, _form.GetVelocity(), GetVelocityAdjustment()), HitStopInteractionEnum.ApplyAfterHitStop);
    }

    protected override AudioClip GetSound()
    {
        return _playNoAmmo ? noAmmoSound : base.GetSound();
    }

    public override void Shoot(int angle, bool freeShot = false)
    {
        if (gun != null)
        {
            gun.StartShooting(angle, freeShot);
        } 
        else
        {
            Log.Err("The attack " + name + " isn't associated with any gun. Set its gun reference for it to be able to shoot.");
        }
    }

    protected override AnimationClip GetAnimation()
    {
        // This reads _currentVariant, so a variant must already be chosen.
        return _playNoAmmo ? _currentVariant.noAmmoAnimation : _currentVariant.animation;
    }

    protected override AnimationClip GetGroundAnimation()
    {
        // Attached attacks, and any type not listed, return null.
        AnimationClip retval = null;
        switch (type)
        {
            case AttackTypeEnum.Ground:
            case AttackTypeEnum.GroundAndAir:
                retval = GetAnimation();
                break;
            case AttackTypeEnum.Air:
                if (groundEquivalent != null)
                {
                    // The equivalent's fields are overwritten so that its GetAnimation returns the
                    // matching variant's clip, including the no-ammo one.
                    groundEquivalent._playNoAmmo = _playNoAmmo;
                    groundEquivalent._currentVariant = groundEquivalent.SelectEquivalentVariant(_currentVariant);
                    retval = groundEquivalent.GetAnimation();
                }
                else
                {
                    retval = GetAnimation();
                }
                break;
        }
        return retval;
    }

    protected override void OnEnded(bool cancelled)
    {
        base.OnEnded(cancelled);
        // Only ongoing behaviours started the coroutine in Perform.
        if (velocityAdjustmentBehaviour.IsOngoing())
        {
            StopCoroutine(_velocityAdjustmentCoroutine);
            _velocityAdjustmentCoroutine = null;
        } 
        _currentVariant = null;
    }

    protected virtual AttackVariant SelectVariant()
    {
        return defaultVariant;
    }

    protected virtual AttackVariant SelectEquivalentVariant(AttackVariant variant)
    {
        return defaultVariant;
    }

    public override void OnGroundedChange(bool grounded, bool react)
    {
        base.OnGroundedChange(grounded, react);
        if (grounded && type == AttackTypeEnum.Attached)
        {
            // An attack made while clinging ends when the actor lands.
            _form.EndAnimation(true);
        }
    }

}
