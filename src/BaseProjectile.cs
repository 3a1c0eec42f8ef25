/*
 * Base class for pooled projectiles. ShootFrom resets the per-shot damage and multiplier, places
 * the projectile at the gun, and takes its damage source and faction from the gun. Trigger
 * contacts are sorted next: damageable targets are handled by target type, terrain by tag one
 * physics step later, and anything else by a fallback. Each contact resolves to an OnContactEnum
 * reaction, handled in the virtual OnContact. Outgoing damage goes through the parent damage
 * source first and is then scaled by the stacked multiplier.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseProjectile : HitStopObject, IProjectile, IDamageSource
{
    /// <summary>
    /// Reaction chosen per contact. The base OnContact only acts on Detonate. SetSubmersion also
    /// handles BecomeIngravid, treats Ignore and Pierce as no-ops, and logs any other value as
    /// invalid.
    /// </summary>
    public enum OnContactEnum
    {
        Ignore,
        Detonate,
        Attach,
        Pierce,
        BecomeIngravid,
        Touch
    };

    /// <summary>
    /// Template damage. It is copied into _currentDamage on Initialize and re-applied on every
    /// ShootFrom, so debuffs added to one shot do not carry over to the next use of this pooled
    /// instance.
    /// </summary>
    public Damage baseDamage = new Damage(0, 0, 0, AttackRangeType.Projectile);
    public OnContactEnum onActorContact = OnContactEnum.Detonate;
    public OnContactEnum onStructureContact;
    public OnContactEnum onTerrainContact = OnContactEnum.Detonate;
    /// <summary>
    /// Used when submersion falls below 1 after being exactly 1. onWaterContact is used when it
    /// rises above 0 after being exactly 0.
    /// </summary>
    public OnContactEnum onAirContact;
    public OnContactEnum onWaterContact = OnContactEnum.Pierce;
    public OnContactEnum onAnyOtherContact;

    /// <summary>
    /// Copied into _isFollowingGun on each pop. While that flag is set, LateUpdate keeps snapping
    /// the projectile to the gun.
    /// </summary>
    public bool followGun;
    [Tooltip("Does this projectile inherit the palette of the actor that shot it? (mind control palette is always inherited regardless)")]
    public bool inheritPalette;

    protected Expirable _expirable;

    protected ActualDamage _currentDamage;
    protected BaseGun _gun;
    protected FactionEnum _faction;
    protected IDamageSource _damageSource;

    /// <summary>
    /// Product of every AddDamageMultiplier call since the last ShootFrom. For example, 1.5 then 2
    /// gives 3.
    /// </summary>
    private float _damageMultiplier = 1;
    protected Material _defaultMaterial;

    private bool _isFollowingGun;

    /// <summary>
    /// Once set, OnTriggerEnter2D skips damageable targets, but non-damageable contacts are still
    /// processed.
    /// </summary>
    private bool _isHitBoxReplaced;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        baseDamage.Preload(pool);
    }

    protected override void Initialize()
    {
        base.Initialize();
        _expirable = GetComponent<Expirable>(false);
        _currentDamage = new ActualDamage(baseDamage);
        if (_renderer != null)
        {
            // Cached here so ResetMaterial can restore it after palette or material changes.
            _defaultMaterial = _renderer.material;
        }
        if (_rigidbody != null && _rigidbody.isKinematic)
        {
            Log.Err($"Projectile {name} has a kinematic rigidBody. This causes problems with physics; make the body dynamic with a gravity factor of 0 instead.");
        }
    }

    /// <summary>
    /// Pooled instances are reused, so the previous owner's damage source is dropped and the follow
    /// flag is restored.
    /// </summary>
    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        _damageSource = null;
        _isFollowingGun = followGun;
    }

    public virtual void ShootFrom(BaseGun gun, Vector2 unaryVector)
    {
        // Must run first: _currentDamage and the cached components are created in Initialize.
        EnsureInitialized();
        _gun = gun;
        _currentDamage.Initialize(baseDamage);
        _damageMultiplier = 1;
        SetPosition(gun.transform.position);
        // Also sets the faction and the physics layer from the gun's source.
        SetDamageSource(gun.GetDamageSource());
        // Passing true suppresses a Detonate reaction when spawning already in water, but
        // BecomeIngravid still applies.
        SetSubmersion(_fluidManager.GetSubmersion(GetBounds()), true);
        SetFacingRight(gun.IsFacingRight(), false);
    }

    public virtual void SetFreeShot(bool freeShot)
    {}

    /// <summary>
    /// Runs after the frame's updates, so the projectile lands on the gun's final position for that
    /// frame. It is removed as a dependency once the gun is inactive.
    /// </summary>
    private void LateUpdate()
    {
        if (_isFollowingGun)
        {
            if (_gun.IsActive())
            {
                SetPosition(_gun.GetPosition());
            }
            else
            {
                Remove(RemoveReasonEnum.Dependency);
            }
        }
    }

    public void DetachFromGun()
    {
        _isFollowingGun = false;
    }

    public override void SetMaterial(Material material)
    {
        // A null material falls back to the cached default. ResetMaterial calls back in with that
        // default and only logs if it is missing.
        if (material != null)
        {
            base.SetMaterial(material);
        }
        else
        {
            Log.Err("Setting null material to " + name);
            ResetMaterial();
        }
    }

    public Material GetDefaultMaterial()
    {
        return _defaultMaterial;
    }

    public void ResetMaterial()
    {
        if (_defaultMaterial != null)
        {
            SetMaterial(_defaultMaterial);
        }
        else
        {
            Log.Err(name + " has no default material.");
        }
    }

    public bool InheritEmplacementPalette()
    {
        return inheritPalette;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        // Damageable targets are handled only when the hit box has not been replaced and
        // DamageUtils allows the hit. Everything else goes to OnNonDamageableContact.
        IDamageable damageable = other.gameObject.GetDamageable();
        if (damageable != null)
        {
            if (!_isHitBoxReplaced && DamageUtils.CanHurt(this, damageable))
            {
                OnDamageableContact(damageable);
            }
        }
        else
        {
            OnNonDamageableContact(other.gameObject);
        }
    }
    
    public virtual void OnDamageableContact(IDamageable damageable)
    {
        Vector2 velocity = GetVelocity();
        // Actors react only when directly damageable, and weak points use onStructureContact.
        // Bullets are hurt with no contact reaction, so hitting a bullet never removes this
        // projectile. Other target types are ignored.
        switch (damageable.GetTargetType())
        {
            case TargetTypeEnum.Actor:
                if (damageable.IsDirectlyDamageable())
                {
                    OnDamageableContact(damageable, onActorContact, velocity);
                }
                break;

            case TargetTypeEnum.WeakPoint:
                OnDamageableContact(damageable, onStructureContact, velocity);
                break;

            case TargetTypeEnum.Bullet:
                Hurt(damageable, velocity);
                break;
        }
    }

    private void OnDamageableContact(IDamageable damageable, OnContactEnum onContact, Vector2 velocity)
    {
        // Dead or invulnerable targets take no damage, but the contact reaction below still runs,
        // so a Detonate projectile is still removed on them.
        if (damageable.GetHealth() > 0 && !damageable.IsInvulnerable())
        {
            Hurt(damageable, velocity);
        }
        OnContact(damageable.GetGameObject(), onContact);
    }

    protected void Hurt(IDamageable damageable, Vector2 velocity)
    {
        DamageUtils.Hurt(this, damageable, _currentDamage, velocity);
    }
    
    protected virtual void OnNonDamageableContact(GameObject other)
    {
        switch (other.tag)
        {
            case "Shield":
                // handled by ForceFieldComponent instead
                break;

            case "Level Bounds":
            case "Terrain":
                // StartCoroutine needs an active object, so inactive projectiles skip the terrain
                // reaction.
                if (IsActive())
                {
                    StartCoroutine(OnTerrainContactCoroutine(other.gameObject));
                }
                break;

            default:
                OnContact(other, onAnyOtherContact);
                break;
        }
    }

    private IEnumerator OnTerrainContactCoroutine(GameObject gameObject)
    {
        // Delays the terrain reaction by one fixed step instead of applying it inside the trigger
        // callback.
        yield return new WaitForFixedUpdate();
        OnContact(gameObject, onTerrainContact);
    }

    public FactionEnum GetFaction()
    {
        return _faction;
    }

    public void SetFaction(FactionEnum faction)
    {
        _faction = faction;
        // The physics layer follows the faction, so collision filtering changes with it.
        gameObject.layer = Managers.Layer.GetProjectileLayer(faction);
    }

    public void SetDamageSource(IDamageSource damageSource)
    {
        // AdjustOutgoingDamage and OnOutgoingDamage forward to _damageSource, so a projectile that
        // was its own source would forward to itself without end.
        if (damageSource.GetGameObject() == gameObject)
        {
            Log.Err("Trying to assign projectile as its own damage source: this is not allowed as it can cause infinite recursion.");
            return;
        }

        _damageSource = damageSource;
        SetFaction(damageSource.GetFaction());
    }

    public bool IsFriendlyFireEnabled()
    {
        return false;
    }

    protected virtual void OnContact(GameObject other, OnContactEnum onContact)
    {
        if (onContact == OnContactEnum.Detonate)
        {
            // Only Detonate acts here; subclasses override this to handle Pierce, Attach and the
            // rest.
            Remove(RemoveReasonEnum.HitTarget);
        }
    }

    public override bool IsMoving()
    {
        return true;
    }

    public override bool CanMove()
    {
        // Projectiles freeze while in hit stop.
        return base.CanMove() && !GetState().IsInHitStop();
    }

    public bool IsGrabbable()
    {
        return false;
    }

    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false)
    {
        return _damageSource;
    }

    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
    {
        // The source adjusts the damage first, then the projectile's own multiplier scales the
        // result, e.g. 10 adjusted to 12, then times 3 gives 36.
        if (!_damageSource.IsNull())
        {
            _damageSource.AdjustOutgoingDamage(damage, target);
        }
        damage.Amplify(_damageMultiplier);
    }

    public override void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        base.OnOutgoingDamage(result, target);
        // Results are only reported back while the source is still active.
        if (_damageSource.IsActive())
        {
            _damageSource.OnOutgoingDamage(result, target);
        }
    }

    public override void SetSubmersion(float submersion, bool initialization)
    {
        // Captured before the base call overwrites _submersion. For example, 0 → 0.3 picks
        // onWaterContact, 1 → 0.6 picks onAirContact, and 0.4 → 0.8 picks Ignore.
        float oldSubmersion = _submersion;
        base.SetSubmersion(submersion, initialization);

        OnContactEnum onContact = (oldSubmersion == 0 && submersion > 0)
            ? onWaterContact
            : (oldSubmersion == 1 && submersion < 1)
                ? onAirContact
                : OnContactEnum.Ignore;

        switch (onContact)
        {
            case OnContactEnum.Detonate:
                if (!initialization)
                {
                    Remove(RemoveReasonEnum.HitTarget);
                }
                break;

            case OnContactEnum.BecomeIngravid:
                SetGravity(0);
                break;

            case OnContactEnum.Ignore:
            case OnContactEnum.Pierce:
                break;

            default:
                Log.Err($"Invalid medium change reaction on {name}: {onContact}");
                break;
        }
    }

    public override void CapUnderwaterSpeed()
    {
        // Projectiles that ignore water keep their full speed underwater.
        if (onWaterContact != OnContactEnum.Ignore)
        {
            base.CapUnderwaterSpeed();
        }
    }

    public override void DampSubmergedSpeed()
    {
        if (onWaterContact != OnContactEnum.Ignore)
        {
            base.DampSubmergedSpeed();
        }
    }

    public virtual void SetHomingFactor(float homingFactor)
    {}

    protected override float GetAttackerHitStopDuration(TargetTypeEnum targetType)
    {
        return TimeConstants.AttackerHitStop_Bullet;
    }

    public void AddDamageMultiplier(float multiplier)
    {
        // Multiplicative and reset to 1 by each ShootFrom.
        _damageMultiplier *= multiplier;
    }

    public void AddDebuff(BaseDebuff baseDebuff)
    {
        // Applies to this shot only, since ShootFrom re-initialises _currentDamage from
        // baseDamage.
        _currentDamage.AddDebuff(baseDebuff);
    }

    public bool IsElite()
    {
        // Counts as non-elite when there is no gun or no emplacement.
        if (_gun != null && _gun.GetEmplacement() != null)
        {
            return _gun.GetEmplacement().IsElite();
        }
        return false;
    }

    public void UpdateMaterial()
    {
        SetMaterial(Managers.Projectile.GetProjectileMaterial(this));
    }

    public virtual bool HasWarningOutline()
    {
        // By default every projectile not fired by players shows a warning outline.
        return GetFaction() != FactionEnum.Players;
    }
    
    public virtual float GetPostShootDelay()
    {
        return 0;
    }

    public void SetHitBoxReplaced()
    {
        // One-way: nothing shown here clears the flag.
        _isHitBoxReplaced = true;
    }
}
