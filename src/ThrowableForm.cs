/*
 * Lets a form fly as a thrown projectile. SetThrown moves it to the thrower's projectile layer and
 * records the thrower. While thrown, solid collisions and trigger entries pass through
 * ProcessCollision to actor, structure, bullet or terrain handlers that deal impact damage and
 * bounce the form. Each physics update counts time in flight and ends the throw once the form is
 * slow enough, its state allows it and it is in a suitable medium. A per-update flag, cleared at
 * the end of every physics update, drops further contacts once a handler has marked one. Grab
 * checks can refuse to regrab a form that is still in flight.
 */
using UnityEngine;

public abstract class ThrowableForm : Form
{
    /// <summary>
    /// Multiplier on the reflected velocity in BounceOff, so a bounce keeps 30% of the collision
    /// speed.
    /// </summary>
    private const float ReboundFactor = 0.3f;
    /// <summary>
    /// Share of this form's own velocity given to a struck actor as knockback, before that actor's
    /// knockback vulnerability multiplier.
    /// </summary>
    private const float ThrowableReboundFactor = 0.7f;
    /// <summary>
    /// Recovery thresholds: on the ground, horizontal speed times ground friction must fall below
    /// this; in the air, the full speed must.
    /// </summary>
    private const float ThrowRecoverySpeed_Ground = 0.5f;
    private const float ThrowRecoverySpeed_Air = 0.5f;
    /// <summary>
    /// Collisions slower than this give no bounce, and the form is stopped instead.
    /// </summary>
    private const float MinBounceSpeed = 1f;
    /// <summary>
    /// Number of physics updates after a throw before structures can be hit, either as actors or as
    /// tagged colliders.
    /// </summary>
    private const int StructureCollisionGraceUpdates = 2;
    /// <summary>
    /// Hit stun given to the entity whenever a throw ends.
    /// </summary>
    private const float PostThrowHitStun = 0.5f;

    /// <summary>
    /// Optional child guard; when present, it gets a chance to block a grab.
    /// </summary>
    private Guard _guard;
    /// <summary>
    /// Layer restored when the throw ends, since throwing moves the object to a projectile layer.
    /// </summary>
    private int _originalLayer;
    /// <summary>
    /// Source credited for all damage dealt and taken while thrown; set to null on release.
    /// </summary>
    protected IDamageSource _thrownBy;
    /// <summary>
    /// Restarts at zero on each throw and is counted in PhysicsUpdate; it gates structure contacts.
    /// </summary>
    private int _updatesSinceThrown;
    /// <summary>
    /// Set by the thrower; cleared as soon as the form takes impact damage.
    /// </summary>
    private bool _preventRegrab;
    /// <summary>
    /// Makes ProcessCollision ignore contacts once one has been marked in the current physics
    /// update.
    /// </summary>
    private bool _collidedThisUpdate;
    /// <summary>
    /// Position at the moment of the throw, passed to the achievements manager when an actor is
    /// hit.
    /// </summary>
    private Vector2 _thrownFrom;

    protected override void Initialize()
    {
        base.Initialize();
        _guard = GetComponentInChildren<Guard>(false);
        // Captured before any throw changes the layer.
        _originalLayer = gameObject.layer;
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        if (!isNew)
        {
            EnableColliders(true);
        }
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (IsState(PhysicalStateEnum.Thrown))
        {
            _updatesSinceThrown++;
            if (CanRecover())
            {
                // Recovery ends the throw through SetThrown(false), which restores the layer and
                // applies the post-throw hit stun.
                SetThrown(false, null, default(Vector2), false);
            }
        }
        // Cleared after this update's checks so the next physics step accepts a new contact.
        _collidedThisUpdate = false;
    }

    private bool CanRecover()
    {
        return IsSlowEnoughToRecover() && GetState().CanRecoverFromThrow() && CanRecoverInMedium();
    }

    private bool IsSlowEnoughToRecover()
    {
        if (IsGrounded())
        {
            // Example: with ground friction 0.4 and horizontal speed 1 the product is 0.4, under
            // 0.5, so recovery may proceed; vertical speed is ignored on the ground.
            return NumberExtensions.Abs(GetVelocity().x) * GetGroundFriction() < ThrowRecoverySpeed_Ground;
        }
        return GetVelocity().magnitude < ThrowRecoverySpeed_Air;
    }

    public bool CanRecoverInMedium()
    {
        if (IsGrounded())
        {
            return true;
        }
        // In the air, recovery also needs IsCorrectMedium to pass.
        return IsCorrectMedium();
    }

    protected override void OnStateChanged(PhysicalStateEnum state, bool enabled)
    {
        base.OnStateChanged(state, enabled);
        if (_groundable != null)
        {
            _groundable.OnStateChanged(state, enabled);
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        if (IsState(PhysicalStateEnum.Thrown))
        {
            // The contact point is approximated as the closest point on the other collider's
            // bounds to this form's position.
            Vector2 contactPoint = collision.collider.bounds.ClosestPoint(transform.position);
            ProcessCollision(collision.collider, -collision.relativeVelocity, contactPoint, false);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (IsState(PhysicalStateEnum.Thrown))
        {
            // Triggers carry no relative velocity, so it is built as this form's velocity minus
            // the other rigidbody's, or this velocity alone when the other has none.
            Vector2 relativeVelocity = GetVelocity();
            if (other.attachedRigidbody != null)
            {
                relativeVelocity -= other.attachedRigidbody.velocity;
            }
            Vector2 contactPoint = other.bounds.ClosestPoint(transform.position);
            ProcessCollision(other, relativeVelocity, contactPoint, true);
        }
    }

    private void ProcessCollision(Collider2D other, Vector2 collisionVelocity, Vector2 collisionPoint, bool isTrigger)
    {
        if (_collidedThisUpdate)
        {
            return;
        }

        IDamageable damageable = GameObjectExtensions.GetDamageable(other.gameObject);
        // Non-damageable colliders count as terrain only when solid; triggers without a damageable
        // are ignored.
        if (damageable == null)
        {
            if (!isTrigger)
            {
                OnTerrainContact(other, collisionVelocity, collisionPoint);
            }
            return;
        }

        // Targets the thrower cannot hurt are ignored completely, with no damage and no bounce.
        if (!DamageUtils.CanHurt(_thrownBy, damageable, false))
        {
            return;
        }

        switch (damageable.GetTargetType())
        {
            case TargetTypeEnum.Actor:
                ActorEntity actor = GameObjectExtensions.GetFormEntity(other.gameObject, false);
                // Actor-type damageables without a form entity are ignored.
                if (actor == null)
                {
                    return;
                }
                // Structure-type actors take the structure path, with its grace period, rather
                // than actor damage.
                if (actor.GetActiveForm().IsStructure())
                {
                    OnStructureContact(collisionVelocity, collisionPoint);
                }
                else
                {
                    OnActorContact(actor, collisionVelocity, collisionPoint);
                }
                break;
            case TargetTypeEnum.Bullet:
                // Bullets take 1 explosion-type damage; the thrown form neither bounces nor marks
                // the update.
                DamageUtils.Hurt(_thrownBy, damageable, new Damage(1, AttackRangeType.Explosion), -collisionVelocity, true, true, true);
                break;
            case TargetTypeEnum.WeakPoint:
            // Weak points and other targets are treated as terrain, so they are still subject to
            // CanImpactCollider's platform and tag checks.
            case TargetTypeEnum.Other:
                OnTerrainContact(other, collisionVelocity, collisionPoint);
                break;
        }
    }

    private void OnActorContact(ActorEntity other, Vector2 collisionVelocity, Vector2 collisionPoint)
    {
        float collisionSpeed = collisionVelocity.magnitude;
        Form otherForm = other.GetActiveForm();

        // The two weight checks run independently, so one contact can damage and bounce this form
        // and also damage the other actor.
        if (IsHeavyEnoughToDamage(otherForm, this))
        {
            ActualDamage selfDamage = GetImpactSelfDamage(collisionSpeed);
            if (selfDamage != null)
            {
                DamageThisFromImpact(selfDamage, collisionVelocity, collisionPoint);
                BounceOff(collisionVelocity, collisionPoint);
            }
        }

        if (IsHeavyEnoughToDamage(this, otherForm))
        {
            // The struck actor's own impact rule decides how much damage it takes at this speed.
            ActualDamage otherDamage = otherForm.GetImpactSelfDamage(collisionSpeed);
            if (otherDamage != null)
            {
                otherDamage.knockbackBehaviour = VelocityAdjustmentEnum.Replace;
                // Knockback replaces the victim's velocity. It is this form's velocity passed
                // through FlipIfNeeded with the victim's left-facing flag, times 0.7 and the
                // victim's knockback multiplier; with a velocity of (10, 0) and a multiplier of 1,
                // that gives (7, 0) before any flip.
                otherDamage.knockback = VectorExtensions.FlipIfNeeded(GetVelocity(), !other.IsFacingRight())
                    * ThrowableReboundFactor
                    * VulnerabilityEnumExtensionMethods.GetMultiplier(other.GetVulnerability(VulnerabilityType.Knockback));
                DamageResult result = DamageUtils.Hurt(_thrownBy, other, otherDamage, -collisionVelocity, true, true, true);
                _collidedThisUpdate = true;
                // A damaged non-player victim with nonzero knockback becomes thrown itself,
                // credited to the same thrower, so it can go on to hit others.
                if (result != null && result.effect == DamageEffectEnum.Damaged && otherDamage.knockback != Vector2.zero && !other.IsPlayer())
                {
                    other.SetThrown(true, _thrownBy, default(Vector2), false);
                }
                if (result != null)
                {
                    Managers.Achievements.OnThrownCollision(GetEntity(), other, result, _thrownFrom);
                }
            }
        }
    }

    private bool IsHeavyEnoughToDamage(BaseActor damager, BaseActor victim)
    {
        // A Human-weight damager can only hurt another Human; any other weight class can hurt any
        // victim.
        return damager.weightClass != WeightClassEnum.Human || victim.weightClass == WeightClassEnum.Human;
    }

    private void OnStructureContact(Vector2 collisionVelocity, Vector2 collisionPoint)
    {
        // During the first StructureCollisionGraceUpdates physics updates of a throw, structure
        // contacts do nothing at all.
        if (_updatesSinceThrown >= StructureCollisionGraceUpdates)
        {
            ActualDamage selfDamage = GetImpactSelfDamage(collisionVelocity.magnitude);
            if (selfDamage != null)
            {
                DamageThisFromImpact(selfDamage, collisionVelocity, collisionPoint);
            }
            // Structure damage is delivered through an impact explosion rather than as a direct
            // hit.
            ActualDamage structureDamage = GetImpactDamageVsStructure(collisionVelocity.magnitude);
            if (structureDamage != null)
            {
                SpawnImpactExplosion(structureDamage, collisionPoint);
                _collidedThisUpdate = true;
            }
            BounceOff(collisionVelocity, collisionPoint);
        }
    }

    private ActualDamage GetImpactDamageVsStructure(float collisionSpeed)
    {
        ActualDamage damage = null;
        if (weightClass != WeightClassEnum.Human)
        {
            // The cast truncates, so a product of 12.9 gives 12. The amount must exceed
            // MinCollisionDamage, not just equal it, and Human-weight forms never damage
            // structures.
            int amount = (int)(collisionSpeed * DamageConstants.SpeedToDamage_Structures);
            if (amount > DamageConstants.MinCollisionDamage)
            {
                damage = new ActualDamage(amount, amount, 0, AttackRangeType.Impact);
            }
        }
        return damage;
    }

    protected void OnTerrainContact(Collider2D other, Vector2 collisionVelocity, Vector2 collisionPoint)
    {
        if (CanImpactCollider(other, collisionVelocity))
        {
            ActualDamage selfDamage = GetImpactSelfDamage(collisionVelocity.magnitude);
            if (selfDamage != null)
            {
                DamageThisFromImpact(selfDamage, collisionVelocity, collisionPoint);
                // Human-weight forms take the damage but neither spawn an explosion nor bounce.
                if (weightClass != WeightClassEnum.Human)
                {
                    // This runs after DamageThisFromImpact because SpawnImpactExplosion sets
                    // defaultDamage to 0 on this same damage object.
                    SpawnImpactExplosion(selfDamage, collisionPoint);
                }
            }
            if (weightClass != WeightClassEnum.Human)
            {
                BounceOff(collisionVelocity, collisionPoint);
            }
        }
    }

    private bool CanImpactCollider(Collider2D collider, Vector2 collisionVelocity)
    {
        switch (GameObjectExtensions.GetPlatformType(collider.gameObject))
        {
            case PlatformType.Terrain:
                return true;
            case PlatformType.Bridge:
            case PlatformType.DropDown:
            case PlatformType.DropDownNonShadowable:
                // Pass-through platforms count only when the collision velocity points downward.
                return collisionVelocity.y < 0f;
            default:
                // Colliders without a platform type are matched by tag; structures keep the same
                // grace period as OnStructureContact.
                switch (collider.tag)
                {
                    case "Level Bounds":
                        return true;
                    case "Structure":
                        return _updatesSinceThrown >= StructureCollisionGraceUpdates;
                    default:
                        return false;
                }
        }
    }

    protected virtual void DamageThisFromImpact(ActualDamage damage, Vector2 collisionVelocity, Vector2 collisionPoint)
    {
        // Taking impact damage always lifts the regrab block.
        _preventRegrab = false;
        // The thrower is credited even for damage this form takes.
        DamageUtils.Hurt(_thrownBy, GetEntity(), damage, collisionVelocity, false, true, true);
        AudioVisualEffect effect = _objectPool.PopFromPool<AudioVisualEffect>(_effectsManager.hitEffectPrefab, null, true, true);
        if (effect != null)
        {
            effect.Init(collisionPoint);
        }
        _collidedThisUpdate = true;
    }

    private void SpawnImpactExplosion(ActualDamage damage, Vector2 position)
    {
        // This changes the caller's damage object, so the explosion carries a zero defaultDamage.
        damage.defaultDamage = 0;
        _effectsManager.ImpactExplosion(damage, _thrownBy, _renderer, position);
    }

    private void BounceOff(Vector2 collisionVelocity, Vector2 collisionPoint)
    {
        // The velocity is reflected across the dominant axis of the contact offset. Example: a
        // contact at (1, 0.2) from the center flips x, so (10, -3) becomes (-10, -3), and then
        // (-3, -0.9) after the 0.3 factor.
        if (collisionVelocity.magnitude < MinBounceSpeed)
        {
            collisionVelocity = Vector2.zero;
        }
        else
        {
            Vector2 offset = collisionPoint - (Vector2)transform.position;
            if (Mathf.Abs(offset.x) > Mathf.Abs(offset.y))
            {
                collisionVelocity.x *= -1f;
            }
            else
            {
                collisionVelocity.y *= -1f;
            }
        }
        SetVelocity(collisionVelocity * ReboundFactor, HitStopInteractionEnum.ApplyAfterHitStop);
    }

    public override void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity = default(Vector2), bool preventRegrab = false)
    {
        // Forms without a rigidbody can be neither thrown nor released.
        if (_rigidbody == null)
        {
            return;
        }

        GetState().SetState(PhysicalStateEnum.Thrown, thrown);
        if (thrown)
        {
            _thrownBy = thrownBy;
            _rigidbody.velocity = velocity;
            _preventRegrab = preventRegrab;
            // Uses the thrower's faction, so thrownBy must be non-null whenever thrown is true.
            gameObject.layer = Managers.Layer.GetProjectileLayer(thrownBy.GetFaction());
            // Resets the grace counter and records the start point for achievement reporting.
            _updatesSinceThrown = 0;
            _thrownFrom = GetPosition();
            return;
        }

        _thrownBy = null;
        gameObject.layer = _originalLayer;
        // Every release, including recovery in PhysicsUpdate, puts the entity into hit stun.
        GetEntity().SetHitStun(PostThrowHitStun);
    }

    public override bool CanBeGrabbed(IDamageSource grabber)
    {
        bool canBeGrabbed = GetVulnerability(VulnerabilityType.Grab) != VulnerabilityStrength.Immune;
        canBeGrabbed = canBeGrabbed && DamageUtils.CanHurt(grabber, GetEntity(), false);
        // A thrown form also honours the regrab block set by its thrower.
        if (canBeGrabbed && IsState(PhysicalStateEnum.Thrown))
        {
            canBeGrabbed = !_preventRegrab;
        }
        if (_guard != null)
        {
            // Because of the short-circuit, TryBlockAttack runs only when every earlier check has
            // passed; a successful block refuses the grab.
            canBeGrabbed = canBeGrabbed && !_guard.TryBlockAttack(grabber, null);
        }
        return canBeGrabbed;
    }
}
