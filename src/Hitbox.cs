using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// Structure that receives and filters Unity events
public abstract class Hitbox : Preloadable, IDamageSource
{
    // Damage
    [Tooltip("Damage dealt by this attack.")]
    public Damage damage = new Damage(0, AttackRangeType.Melee);
    
    [Tooltip("Continuously deal damage as long as contact is maintained.")]
    public bool damageOnStay = false;

    [Tooltip("Additional sound effect played upon contact with an actor, if any.")]
    public AudioClip actorHitSound;

    // Components
    private AudioManager _audioManager;
    private Collider2D _collider;  // Optional collider, if something uses this as a trigger
    protected IDamageSource _damageSource;
    
    // Already damaged targets
    private List<IDamageable> _damagedTargets = new();


    // == Lifecycle ==

    // Ensures that assets are preloaded
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool);

        damage.Preload(pool);
    }
    
    // Initializes the component
    protected override void Initialize()
    {
        base.Initialize();

        _audioManager = Managers.Audio;
        _collider = GetComponent<Collider2D>(false);
    }


    // == Unity events ==

    // Triggers the attack on entering the hitbox
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Strike(collider);
    }


    // Keeps applying the attack while contact is maintained, if enabled
    private void OnTriggerStay2D(Collider2D collider)
    {
        if (damageOnStay)
        {
            Strike(collider);
        }
    }


    // == Behaviors ==

    // Applies the attack
    protected void Strike(Collider2D collider)
    {
        var damageable = collider.gameObject.GetDamageable();
        if (CanStrike(damageable))
        {
            StrikeDamageable(damageable);
        }
    }

    // Checks if this attack can damage another target
    private bool CanStrike(IDamageable damageable)
    {
        var result = damageable != null;

        // Do not allow repeat strikes
        result &= damageOnStay || !_damagedTargets.Contains(damageable);

        // Do not allow if the type of attack excludes the target
        if (result && damage.rangeType == AttackRangeType.AntiPilot)
        {
            // Anti-pilot attacks only ever hit pilot players.
            result = damageable is PilotPlayerEntity;
        }

        return result;
    }

    // Deals damage to a damageable object
    protected virtual void StrikeDamageable(IDamageable damageable)
    {
        DamageUtils.Hurt(this, damageable, damage,
            damageable.GetGameObject().GetPosition() - GetPosition());
    }
    

    // == IDamageSource implementation ==

    // Gets the direct faction that owns this component
    public virtual FactionEnum GetFaction()
    {
        return GetParentDamageSource().GetFaction();
    }

    // Adjusts the damage roll to be more specific and narrow down the attack origin
    public virtual void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
    {
        GetParentDamageSource().AdjustOutgoingDamage(damage, target);
    }

    // Reports a damage event
    public virtual void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        GetParentDamageSource().OnOutgoingDamage(result, target);
        
        // Play effects if any actor is hit
        if (actorHitSound != null && target.GetTargetType() == TargetTypeEnum.Actor)
        {
            _audioManager.Play(actorHitSound, gameObject);
        }

        // Add to damaged targets if it should deal damage only once
        if (!damageOnStay)
        {
            // Recorded after the hit is reported, so a target that was not actually damaged can
            // still be struck again.
            _damagedTargets.Add(target);
        }
    }

    // Obtains the component that defines this emitter
    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false)
    {
        return _damageSource;
    }

    // IDamageSource implementation that changes the behaviors of the base sourced MonoBehaviour

    // Fetches the center from the collider, if present
    public override Vector2 GetCenter()
    {
        // Uses the collider centre when present so that hit direction and sound position match the
        // collision area.
        return _collider != null ? _collider.bounds.center : base.GetCenter();
    }

    // Fetches the position from the collider, if present
    public override Vector2 GetPosition()
    {
        return _collider != null ? _collider.bounds.center : base.GetPosition();
    }

    // Checks if the parent source is elite
    public bool IsElite()
    {
        var source = GetParentDamageSource();
        if (source == null)
        {
            return false;
        }
        return source.IsElite();
    }


    // Checks whether the parent source is facing right
    public bool IsFacingRight()
    {
        return GetParentDamageSource().IsFacingRight();
    }
    
    // Called when the object is deactivated
    void OnDisable()
    {
        // Reset on disable so a reused or re-enabled hitbox can strike the same targets again.
        _damagedTargets.Clear();
    }
}
