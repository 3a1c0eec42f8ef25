/*
 * A homing bullet that can stick to ground or actors, follow them, and later be picked back up as
 * ammo. Contact with an attachable calls Attach(), which snapshots placement into three
 * AttachParameters and starts a timed removal or detach; PhysicsUpdate() then keeps the bullet on
 * a moving host until Detach() releases it. Retrieval needs a retrievePickupSprite and is possible
 * only while stuck in ground or floating in fluid ground, by a player matching the slot and
 * calsatia type recorded in ShootFrom().
 */
using UnityEngine;

public class AttachableBullet : HomingBullet
{
    /// <summary>
    /// Floating bullets count as not attached, so gravity, damage contact and course changes stay
    /// active, yet they can be retrieved.
    /// </summary>
    private enum AttachedState
    {
        Detached,
        Attached,
        FloatingInFluidGround
    }

    /// <summary>
    /// Seconds before an actor attachment detaches on its own.
    /// </summary>
    private const float AutoDetachTime = 20f;
    /// <summary>
    /// Seconds before a ground attachment is removed with the TimeOut reason.
    /// </summary>
    private const float AutoRemoveTime = 20f;
    /// <summary>
    /// The attach effect plays on ground only above this impact speed.
    /// </summary>
    private const float MinSpeedForGroundImpact = 30f;
    private const float DetachSpeedFactor = 0.5f;

    /// <summary>
    /// Upward velocity added on explosive detach so the bullet lifts off.
    /// </summary>
    private static readonly Vector2 DetachVelocityBoost = new Vector2(0f, 10f);

    [Tooltip("How much does this bullet sink into actors.")]
    public float attachToActorSinkDistance = 1f;

    [Tooltip("How much does this bullet sink into the ground.")]
    public float attachToGroundSinkDistance = 1f;

    public Sprite retrievePickupSprite;

	public BaseOrientable orientable;
    public BaseOrientable attachedOrientable;

    [Tooltip("Effect that this bullet creates when it attaches to something.")]
    public AudioVisualEffect attachEffectPrefab;

    private PickupManager _pickupManager;
    private PlayersManager _playersManager;
    private AchievementProperties _achievementProperties;
    /// <summary>
    /// Snapshot taken at attach time; each recalculation derives from it, not from the previous
    /// result.
    /// </summary>
    private AttachParameters _originalParams = new AttachParameters();
    /// <summary>
    /// Last host inputs seen, compared each step to skip recalculation when nothing changed.
    /// </summary>
    private AttachParameters _lastParams = new AttachParameters();
    private AttachParameters _currentParams = new AttachParameters();
    private AttachedState _attachedState;
    protected IAttachable _attachedTo;
    private int _playerSlot;
    private int _ammoType;
    private CalsatiaType _calsatiaType;
    private bool _wasFreeShot;

    protected override void Initialize()
    {
        base.Initialize();
        _pickupManager = Managers.Pickup;
        _playersManager = Managers.Players;
        _achievementProperties = GetComponent<AchievementProperties>(false);

        // Only bullets with a pickup sprite are registered with the pickup manager.
        if (IsRetrievable())
        {
            _pickupManager.RegisterBulletPickup(this);
        }
    }

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        pool.EnsurePreloaded(attachEffectPrefab, instances);
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        // Pooled instances are reused, so attachment state from a previous life is cleared here.
        _attachedState = AttachedState.Detached;
        _attachedTo = null;
        _wasFreeShot = false;
    }

    public override void ShootFrom(BaseGun gun, Vector2 direction)
    {
        if (gun is PlayerGun)
        {
            PlayerGun playerGun = (PlayerGun) gun;
            PlayerState state = playerGun.GetPlayerForm().GetPlayerEntity().GetPlayerState();
            _ammoType = playerGun.ammoType;
            _calsatiaType = state.calsatiaType;
            _playerSlot = state.playerSlot;
        }
        else
        {
            // Shots from non-player guns get -1 and Unknown owner values; slot -1 is then what
            // TryReturnToPlayer() looks up.
            _ammoType = -1;
            _playerSlot = -1;
            _calsatiaType = CalsatiaType.Unknown;
        }

        base.ShootFrom(gun, direction);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        if (IsAttached())
        {
            // A host that went inactive throws the bullet off explosively and skips the rest of
            // the step.
            if (!ObjectUtils.IsActive(_attachedTo))
            {
                Detach(explosive: true);
                return;
            }

            if (GetAttachedToType() == AttachableEnum.Actor)
            {
                _currentParams.SetInputParams(_attachedTo);

                // Recalculation and the sprite update run only when the actor's bounds, center
                // offset or facing changed since the last step.
                if (!_currentParams.SameInput(_lastParams))
                {
                    _currentParams.Recalculate(_originalParams);
                    _lastParams.CopyFrom(_currentParams);
                    UpdateSprite();
                }
            }

            // Ground attachments stay where Attach() placed them; other hosts are followed every
            // step.
            if (GetAttachedToType() != AttachableEnum.Ground)
            {
                RepositionRelativeToAttachedTo();
            }
        }
    }

    private void RepositionRelativeToAttachedTo()
    {
        transform.SetRotation(_attachedTo.GetGameObject().transform.GetRotation());
        // The offset is rotated with the host: offset (1, 0) under a 90 degree host rotation
        // becomes (0, 1).
        Vector2 attachOffset = transform.rotation * _currentParams.offset;
        SetPosition(_attachedTo.GetCenter() + attachOffset);
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        // While retrievable, a matching player picks the bullet up; any other collider, including
        // a non-matching player, is ignored and base trigger handling is skipped.
        if (CanRetrieveNow())
        {
            BasePlayer player = GetMatchingPlayer(collider);

            if (player != null)
            {
                TryReturnToPlayer(player);
                return;
            }
        }
        else if (_attachedState == AttachedState.Detached)
        {
            // Attached or floating bullets that cannot be retrieved ignore triggers entirely.
            base.OnTriggerEnter2D(collider);
        }
    }

    private BasePlayer GetMatchingPlayer(Collider2D collider)
    {
        PlayerEntity player = null;

        if (collider.CompareTag("Player"))
        {
            // A collider tagged Player is expected to carry a PlayerForm.
            player = collider.GetComponent<PlayerForm>().GetPlayerEntity();

            PlayerState playerState = player.GetPlayerState();
            // Pickup requires the same slot and calsatia type and not a pilot.
            if (playerState.playerSlot != _playerSlot || playerState.isPilot ||
                playerState.calsatiaType != _calsatiaType)
            {
                player = null;
            }
        }
        return player != null ? player.GetPlayer() : null;
    }

    protected override void OnContact(GameObject other, OnContactEnum onContact)
    {
        if (onContact == OnContactEnum.Attach)
        {
            // A free shot from a retrievable bullet does not stick: terrain turns the contact into
            // a detonation, and other objects keep the Attach contact without attaching.
            if (_wasFreeShot && IsRetrievable())
            {
                if (other.GetPlatformType() == PlatformType.Terrain)
                {
                    onContact = OnContactEnum.Detonate;
                }
            }
            else
            {
                var attachable = other.GetAttachable();
                if (attachable != null)
                {
                    TryAttach(attachable);
                }
                else if (other.GetComponent<FluidGround>() != null)
                {
                    // Fluid ground has no attachable, so the bullet floats instead, which makes it
                    // retrievable.
                    _attachedState = AttachedState.FloatingInFluidGround;
                }
            }
        }

        // Runs for every contact type, using the possibly changed contact kind.
        base.OnContact(other, onContact);
    }

    public void TryAttach(IAttachable attachable)
    {
        if (CanAttach(attachable))
        {
            Attach(attachable);
        }
    }

    protected virtual bool CanAttach(IAttachable attachable)
    {
        // Requires this bullet to be active and the target to report a real attachable type.
        return ObjectUtils.IsActive(gameObject) && attachable.GetAttachableType() != AttachableEnum.None;
    }

    /// <summary>
    /// Attaches this to a new attachable.
    /// </summary>
    /// <param name="attachable"></param>
    protected virtual void Attach(IAttachable attachable)
    {
        SetTarget(null);

        // State is set before the parameters and sprite so UpdateSprite() and GetAttachedToType()
        // see the attachment.
        _attachedState = AttachedState.Attached;
        _attachedTo = attachable;
        // Placement uses _lastVelocity, the motion at impact, and both other snapshots start equal
        // to it so the first PhysicsUpdate() sees no change.
        _originalParams.Initialize(_attachedTo, this, _lastVelocity);
        _currentParams.CopyFrom(_originalParams);
        _lastParams.CopyFrom(_originalParams);

        UpdateSprite();

        AttachableEnum attachableType = GetAttachedToType();

        if (attachableType == AttachableEnum.Ground)
        {
            if (attachEffectPrefab != null && _lastVelocity.magnitude > MinSpeedForGroundImpact)
            {
                var sfx = _pool.PopFromPool(attachEffectPrefab);
                if (sfx != null)
                {
                    sfx.Init(GetPosition());
                }
            }

            // Ground-stuck bullets vanish with the TimeOut reason after AutoRemoveTime, which
            // SpawnExplosion() turns into a silent explosion.
            StartCoroutine(TimeUtils.DoAfterSeconds(delegate { Remove(RemoveReasonEnum.TimeOut); }, AutoRemoveTime));
        }
        else if (attachableType == AttachableEnum.Actor)
        {
            if (_achievementProperties != null)
            {
                _achievementProperties.OnAttachedToEnemy();
            }

            // Actor-stuck bullets drop off without explosion after AutoDetachTime.
            StartCoroutine(TimeUtils.DoAfterSeconds(delegate { Detach(explosive: false); }, AutoDetachTime));
        }

        SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);

        RepositionRelativeToAttachedTo();
        RecalculatePhysics();

        // The bullet no longer expires on its own while attached; Detach() restarts its lifetime.
        if (_expirable != null)
        {
            _expirable.CancelExpiration();
        }

        // Toggling the collider lets a player already overlapping a now retrievable bullet trigger
        // pickup without moving.
        if (CanRetrieveNow())
        {
            // Just retriggers triggers. Doesn't actually disable object.
            _collider.enabled = false;
            _collider.enabled = true;
        }
    }

    protected override float CalculateGravity(float baseGravity)
    {
        if (!IsAttached())
        {
            return base.CalculateGravity(baseGravity);
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// Detach from what this bullet is attached to.
    /// </summary>
    /// <param name="explosive"></param>
    public virtual void Detach(bool explosive)
    {
        // Undoes the host rotation copied in RepositionRelativeToAttachedTo().
        transform.ResetRotation();
        _attachedState = AttachedState.Detached;
        _attachedTo = null;
        RecalculatePhysics();

        if (_expirable != null)
        {
            _expirable.RestartLifetime();
        }

        if (explosive)
        {
            // Explosive detach flings the bullet along its attach offset: offset (0, 1) with
            // initialSpeed 40 gives (0, 20), plus the boost, (0, 30).
            Vector2 detachDirection = _currentParams.offset.normalized;
            detachDirection *= initialSpeed * DetachSpeedFactor;
            detachDirection += DetachVelocityBoost;

            _rigidbody.velocity = detachDirection;
            // Lifts the bullet by the ground sink distance, regardless of host type.
            transform.position += Vector3.up*attachToGroundSinkDistance;

            // Just retriggers triggers. Doesn't actually disable object.
            _collider.enabled = false;
            _collider.enabled = true;
        }
    }

    public bool IsAttached()
    {
        return _attachedState == AttachedState.Attached;
    }

    private bool IsRetrievable()
    {
        return retrievePickupSprite != null;
    }

    public bool CanRetrieveNow()
    {
        bool canRetrieveNow = IsRetrievable();

        if (canRetrieveNow)
        {
            switch (_attachedState)
            {
                case AttachedState.Attached:
                    // Attached to an actor is not retrievable; stuck in ground is.
                    canRetrieveNow = (GetAttachedToType() == AttachableEnum.Ground);
                    break;
                case AttachedState.FloatingInFluidGround:
                    canRetrieveNow = true;
                    break;
                default:
                    canRetrieveNow = false;
                    break;
            }
        }

        return canRetrieveNow;
    }

    private AttachableEnum GetAttachedToType()
    {
        AttachableEnum attachableType = AttachableEnum.None;

        if (_attachedState == AttachedState.Attached && _attachedTo != null)
        {
            attachableType = _attachedTo.GetAttachableType();
        }

        return attachableType;
    }

    /// <summary>
    /// Called when this bullet hits something that damages (even if it's not going to be affected by it).
    /// Overriden to ignore.
    /// </summary>
    /// <param name="damageable"></param>
    public override void OnDamageableContact(IDamageable damageable)
    {
        // Attached bullets no longer react to damage contacts.
        if (!IsAttached())
        {
            base.OnDamageableContact(damageable);
        }
    }

    protected override bool CanChangeCourse()
    {
        return base.CanChangeCourse() && !IsAttached();
    }

    protected override void UpdateSprite()
    {
        if (IsAttached())
        {
            // Attached, the sprite follows the stored attach orientation.
            UpdateSprite(_currentParams.orientation);
        }
        else
        {
            base.UpdateSprite();
        }
    }

    protected override BaseOrientable GetOrientable()
    {
        return !IsAttached() ? orientable : attachedOrientable;
    }

    public override bool IsInvulnerable()
    {
        return IsAttached();
    }

    protected override void SpawnExplosion(RemoveReasonEnum reason)
    {
        // A timed-out ground bullet still pops its explosion, but at zero volume; picked-up
        // bullets spawn none.
        if (reason == RemoveReasonEnum.TimeOut && GetAttachedToType() == AttachableEnum.Ground)
        {
            var explosion = _pool.PopFromPool(explosionPrefab);
            explosion.SetVolumeFactor(0f);
            explosion.Init(this);
        }
        else if (reason != RemoveReasonEnum.PickedUp)
        {
            base.SpawnExplosion(reason);
        }
    }

    /// <summary>
    /// Attempt to return this bullet to its owner as ammo for its gun.
    /// </summary>
    public bool TryReturnToPlayer()
    {
        bool success = false;
        // Looks up the owner by the slot recorded at shot time; no player found means failure.
        BasePlayer player = _playersManager.GetPlayer(_playerSlot, true);

        if (player != null)
        {
            success = TryReturnToPlayer(player);
        }

        return success;
    }

    public bool TryReturnToPlayer(BasePlayer player)
    {
        // The pickup only happens if the owner can take this ammo type back.
        bool success = player.GetAttackLimiter().CanReload(_ammoType);
        
        if (success)
        {
            // A small ammo pickup carrying this bullet's sprite and ammo type travels to the
            // player, and the bullet leaves with PickedUp, the reason SpawnExplosion() skips.
            var pickup = _pickupManager.CreatePickupTraveler(GetPosition(), PickupType.SmallAmmo, player);
            pickup.SetSprite(retrievePickupSprite, 1);
            pickup.ammoType = _ammoType;
            Remove(RemoveReasonEnum.PickedUp);
        }
        return success;
    }

    public override void SetFreeShot(bool freeShot)
    {
        // Only the flag is stored; OnContact() reads it at attach time.
        _wasFreeShot = freeShot;
    }

    protected override void OnWarped()
    {
        base.OnWarped();
        // Warping drops any attachment without flinging the bullet.
        Detach(explosive: false);
    }
}
