using System.Collections;
using UnityEngine;

/// <summary>
/// Capsule containing content (e.g. a player) that drops from above into the level upon a certain condition (e.g. player's death).
/// </summary>
public class ActionDeliveryCapsule : PlayerOwnedItem, IDamageSource, IVisible
{
    /// <summary>
    /// What is the type of content in the capsule.
    /// </summary>
    public enum CapsuleContent
    {
        Player,
        MechaReissue
    }

    #region Configurable in editor
    /// <summary>
    /// How far laterally, at most, can the capsule drop from the pilot.
    /// </summary>
    [Tooltip("How far laterally, at most, can the capsule drop from the pilot.")]
    public float maxCapsuleDistanceFromPilot = 10f;
    /// <summary>
    /// Height that the capsule spawns at.
    /// </summary>
    [Tooltip("Height that the capsule spawns at.")]
    public float capsuleSpawnHeight = 100f;
    /// <summary>
    /// Speed that the capsule already has when it spawns.
    /// </summary>
    [Tooltip("Speed that the capsule already has when it spawns.")]
    public float initialSpeed = 100f;
    /// <summary>
    /// Damage caused by the landing explosion.
    /// </summary>
    [Tooltip("Damage caused by the landing explosion.")]
    public ActualDamage landingExplosionDamage;
    /// <summary>
    /// Size of the landing explosion.
    /// </summary>
    [Tooltip("Size of the landing explosion.")]
    public Vector2 landingExplosionSize = new Vector2(5f, 5f);
    /// <summary>
    /// Offset between the capsule's groundable and the landing explosion.
    /// </summary>
    [Tooltip("Offset between the capsule's groundable and the landing explosion.")]
    public Vector2 landingExplosionOffset = new Vector2(0f, 0f);
    #endregion

    /// <summary>
    /// Horizontal step of the lava floor search, and the gap kept from each camera edge when
    /// clamping the reissue x.
    /// </summary>
    private const float DeliveryCapsuleEdgeMargin = 2f;

    /// <summary>
    /// Overrun safeguard to ensure the capsule eventually lands.
    /// </summary>
    private const float MaxLandingTime = 3f;

    /// <summary>
    /// Sound that is played when the capsule is dropped from above.
    /// </summary>
    [Tooltip("Sound that is played when the capsule is dropped from above.")]
    public AudioClip fallingSound;

    /// <summary>
    /// Sound that is played when the capsule lands.
    /// </summary>
    [Tooltip("Sound that is played when the capsule lands.")]
    public AudioClip landingSound;

    /// <summary>
    /// Sound that is played when the doors open.
    /// </summary>
    [Tooltip("Sound that is played when the doors open.")]
    public AudioClip doorsSound;

    /// <summary>
    /// Damaging hitbox of the capsule, as it falls.
    /// </summary>
    [Tooltip("Damaging hitbox of the capsule, as it falls.")]
    public AttackHitbox hitbox;

    #region Cached references
    // What references do we need for this component?
    private PlayersManager _playersManager;
    private AudioManager _audio;
    private Groundable _groundable;
    #endregion

    private CapsuleContent _content;
    private bool _ignoreFluids = false;
    private bool _playerDead;
    /// <summary>
    /// Time after which the drop sequence proceeds as landed even if the groundable never reports
    /// ground.
    /// </summary>
    private float _landingDeadline;

    protected override void Initialize()
    {
        base.Initialize();

        // Get cached references
        _playersManager = Managers.Players;
        _audio = Managers.Audio;
        _groundable = GetComponentInChildren<Groundable>();
    }

    /// <summary>
    /// Set what is located inside the capsule.
    /// </summary>
    public void SetContent(CapsuleContent content)
    {
        _content = content;
    }

    public CapsuleContent GetContent()
    {
        return _content;
    }

    /// <summary>
    /// Deploy the capsule at the given x positions.
    /// </summary>
    public void Deploy(float x)
    {
        SetPosition(new Vector2(x, capsuleSpawnHeight));
        StartCoroutine(DeployCoroutine());
    }

    /// <summary>
    /// Async method for capsule drop and abandonment.
    /// </summary>
    private IEnumerator DeployCoroutine()
    {
        // One yield instruction reused by the falling loop, so waiting allocates nothing per
        // frame.
        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        _playerDead = false;

        _landingDeadline = Time.time + MaxLandingTime;
        // Fluids are ignored only while falling, so a capsule dropped over water or lava keeps its
        // full speed until it lands.
        _ignoreFluids = true;
        hitbox.SetGameObjectActive(true);
        // Velocity is set straight, not added, so every drop starts at exactly initialSpeed
        // downwards.
        _rigidbody.velocity = Vector2.down * initialSpeed;
        _audio.Play(fallingSound, gameObject, false, true, 1f, false, false, false, false);

        // Leaves the loop on ground contact or at the deadline; with MaxLandingTime 3, a capsule
        // that never touches ground still explodes 3 seconds after deploy.
        while (Time.time < _landingDeadline && !_groundable.IsGrounded())
        {
            yield return wait;
        }
        _audio.Stop(fallingSound, gameObject);
        _audio.Play(landingSound, gameObject, false, false, 1f, true);

        // The blast is centred on the bottom of the groundable bounds plus the offset, not on the
        // capsule centre.
        Managers.Effects.LandingExplosion(landingExplosionDamage, this, _renderer, _groundable.GetBounds().Bottom(),
            landingExplosionOffset, landingExplosionOffset, landingExplosionSize);
        _ignoreFluids = false;
        hitbox.SetGameObjectActive(false);

        Animator animator = this.GetComponent<Animator>();
        animator.SetTrigger(AnimatorConstants.Landed);

        // Gives the landing animation one second before the doors are considered.
        yield return new WaitForSeconds(1f);

        // If the owner died during the landing, the doors stay shut and nothing is delivered, but
        // the capsule still blinks and is removed.
        if (!_playerDead)
        {
            _audio.Play(doorsSound, gameObject, false, false, 1f, true);
            animator.SetTrigger(AnimatorConstants.Open);

            yield return new WaitForSeconds(0.3f);

            // Checked again because the player can die during the 0.3 second door opening.
            if (!_playerDead)
            {
                Delivery();

                yield return new WaitForSeconds(1f);
            }
        }

        // Blinks the empty capsule before it returns to the pool.
        yield return SpriteUtils.BlinkCoroutine(this);

        // Abandon capsule and un-pool
        Remove(RemoveReasonEnum.TimeOut);
    }

    /// <summary>
    /// Actually deliver the content of the capsule.
    /// </summary>
    private void Delivery()
    {
        switch (GetContent())
        {
            case CapsuleContent.Player:
                int playerSlot = GetPlayerSlot();
                BasePlayer newPlayer = _playersManager.GetPlayer(playerSlot);
                newPlayer.Spawn(playerSlot, SpawnCauseEnum.Player_DeliveryCapsule);

                // The player is spawned first, then moved, since the offset depends on the
                // calsatia type in the new state.
                CalsatiaInfo calsatiaInfo = Managers.PlayerInfo.GetCalsatiaInfo(newPlayer.GetState().calsatiaType);
                newPlayer.SetPosition(GetPosition() + calsatiaInfo.deliveryCapsuleOffset);
                break;

            case CapsuleContent.MechaReissue:
                SpawnReissue();
                break;
        }

    }

    /// <summary>
    /// Spawns a Mecha Reissue item.
    /// </summary>
    private void SpawnReissue()
    {
        MechaReissue mechaReissue = _pool.PopFromPool<MechaReissue>(_playersManager.reissuePrefab);
        mechaReissue.SetPosition(GetCenter());
        mechaReissue.SetPlayerSlot(GetPlayerSlot());
    }

    public override void DampSubmergedSpeed()
    {
        // While falling the capsule skips fluid damping so water does not slow the drop.
        if (!_ignoreFluids)
        {
            base.DampSubmergedSpeed();
        }
    }

    public FactionEnum GetFaction()
    {
        return _player.GetFaction();
    }

    // This item is a direct cause of damage
    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false) { return null; }

    public void SetVisible(bool visible)
    {
        _renderer.enabled = visible;
    }

    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target) { }

    public void OnOutgoingDamage(DamageResult result, IDamageable target) { }

    public override void OnPlayerDead()
    {
        _playerDead = true;
    }

    protected override float GetGravityFactor()
    {
        return 1f;
    }

    /// <summary>
    /// Left empty so the capsule keeps its initial speed above any normal cap.
    /// </summary>
    protected override void CapMaxSpeed() { }

    public bool IsElite()
    {
        return false;
    }

    /// <summary>
    /// Gets the position-x in which a Reissue Mecha should spawn, given a player's position.
    /// </summary>
    public float GetReissueX(float playerX)
    {
        float x = playerX;

        // Random lateral scatter, bounded by maxCapsuleDistanceFromPilot, around the player's x.
        x += RandomUtils.Noise(maxCapsuleDistanceFromPilot);

        if (Managers.SceneComponents.HasForegroundTerrain(TerrainEnum.Lava))
        {
            float searcher = 0f;
            int direction = 1;
            RaycastHit2D raycastResult;
            bool foundFloor = false;
            // Probes alternate sides at growing distances: with a margin of 2, probes fall at x-2,
            // x+4, x-6, x+8, and so on. The loop gives up once the distance passes 100 and keeps x
            // as it was.
            while (!foundFloor)
            {
                searcher += DeliveryCapsuleEdgeMargin;
                direction *= -1;
                Managers.Terrain.GetGroundAt(x + searcher * direction, false, out raycastResult);
                // A trigger collider is taken as lava rather than solid floor, so the search goes
                // on.
                if (!raycastResult.collider.isTrigger)
                {
                    foundFloor = true;
                    x += searcher * direction;
                }
                else if (searcher > 100)
                {
                    foundFloor = true;
                }
            }
        }

        Bounds cameraBounds = Managers.Camera.GetCameraBounds();
        float min = cameraBounds.min.x + DeliveryCapsuleEdgeMargin;
        float max = cameraBounds.max.x - DeliveryCapsuleEdgeMargin;
        // Clamped last so the capsule always lands inside the camera view, even if the floor
        // search moved it outside.
        x = x.Cap(min, max);
        return x;
    }
}
