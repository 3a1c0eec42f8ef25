/*
 * A bridge slab held kinematic and ingravid until its section's stability changes. It then waits
 * briefly and falls under physics. If stability stays at or above MinStability, it sags by an
 * amount set by stability and freezes again. Otherwise it falls for good: it removes its chains
 * and reports the bridge destroyed, and on lava-bridge scenes it sinks until it floats or
 * disappears. Its hitbox is active only while it falls faster than MinFallingSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BridgeSlab : PhysicalObject, IPlatform, IDamageSource, IComponent
{
    #region Constants

    /// <summary>
    /// Below this stability the slab falls instead of sagging.
    /// </summary>
    private const float MinStability = .3f;
    private const float MinFallingSpeed = -1;

    /// <summary>
    /// The largest sag, reached at stability 0.
    /// </summary>
    private const float MaxCrumbleDistance = 1;
    private const float MaxCrumbleDelay = .5f;
    private const float YNoise = .4f;

    private static readonly Vector2 ShadowSizeRatio = new Vector2(1, .4f);
    private static readonly float ShadowYOffset = .8f;

    private const float LavaSinkSpeed = 0.2f;
    private const float FloatHeight = 4;
    /// <summary>
    /// Non-floating slabs are removed once they sink below this height.
    /// </summary>
    private const float DisappearanceHeight = -2;


    #endregion

    #region Comparers

    public static Spawnable.SpawnableXComparer<BridgeSlab> XComparer = new Spawnable.SpawnableXComparer<BridgeSlab>();

    #endregion

    public Sprite crumbleSprite;
    public Collider2D groundable;
    public Collider2D hitbox;

    private SceneComponentsManager _sceneComponentsManager;

    private BridgeSection _bridgeSection;
    private float _distanceToPillars;
    private bool _isRight;
    private bool _floatsOnLava;
    /// <summary>
    /// Random vertical offset. It is applied to the groundable once in Initialize, and to the
    /// shadow base when crumbling starts.
    /// </summary>
    private float _noiseY;

    private Coroutine _crumbleCoroutine;
    private bool _crumbling = false;
    private bool _fallen = false;

    private StructureShadow _shadow;
    private float _baseShadowY;

    private class OriginalValues
    {
        public Sprite sprite;
        public Vector2 position;
    }

    /// <summary>
    /// The sprite is captured on the first pop and restored on reuse. The position is captured in
    /// AttachToBridge as the reference point for the sag limit.
    /// </summary>
    private OriginalValues _originalValues = new OriginalValues();

    private List<Chain> _chains = new List<Chain>();

    #region Initialization

    protected override void Initialize()
    {
        base.Initialize();
        _sceneComponentsManager = Managers.SceneComponents;
        _noiseY = RandomUtils.Noise(YNoise, true);
        groundable.transform.position += _noiseY * Vector3.down;
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        if (isNew)
        {
            _originalValues.sprite = _renderer.sprite;
        }
        else
        {
            _renderer.sprite = _originalValues.sprite;
        }

        // Reused slabs return to the still, kinematic, non-crumbling state.
        SetCrumbling(false);
        _fallen = false;
    }

    public void AttachToBridge(BridgeSection bridgeSection, float distanceToPillars, bool isRight, bool floatsOnLava)
    {
        _bridgeSection = bridgeSection;
        _floatsOnLava = floatsOnLava;
        _originalValues.position = transform.position;
        _isRight = isRight;
        _distanceToPillars = distanceToPillars;
    }

    public void SetShadowY(float shadowY)
    {
        _baseShadowY = shadowY + ShadowYOffset;
        // Uses the shadow popped in OnEnable.
        _shadow.SetBaseY(_baseShadowY);
    }

    protected override void OnEnable()
    {
        // A new shadow is popped from the pool on every enable.
        _shadow = Managers.Pool.PopFromPool(Managers.Effects.structureShadowPrefab);
        _shadow.AttachTo(this, Vector2.zero, ShadowSizeRatio);
    }

    #endregion

    protected override void FixedUpdate()
    {
        // Physics only steps while crumbling.
        if (_crumbling)
        {
            base.FixedUpdate();
        }

        // The hitbox is toggled only when the state changes. It is active while the downward speed
        // exceeds 1 unit per second.
        bool canFallOnBeings = GetVelocity().y < MinFallingSpeed;
        if (canFallOnBeings != hitbox.gameObject.activeSelf)
        {
            hitbox.SetGameObjectActive(canFallOnBeings);
        }
    }

    #region Chains

    public void AddChain(Chain chain)
    {
        _chains.Add(chain);
    }

    #endregion

    #region Reaction

    public void UpdateStability()
    {
        if (_fallen)
        {
            return;
        }
        // The crumble sprite is shown on every stability update, even if the slab then only sags.
        _renderer.sprite = crumbleSprite;
        float stability = _bridgeSection.GetStability(_distanceToPillars, _isRight);

        // Restarting with the new stability skips the delay if crumbling has already started.
        if (_crumbleCoroutine != null)
        {
            StopCoroutine(_crumbleCoroutine);
        }
        _crumbleCoroutine = StartCoroutine(CrumbleCoroutine(stability));
    }

    private IEnumerator CrumbleCoroutine(float stability)
    {
        if (!_crumbling)
        {
            // A slab at the section's x waits 0.5 s, while the outermost slab, at distance 1,
            // starts at once.
            float timeToCrumble = (1 - _distanceToPillars) * MaxCrumbleDelay;
            yield return new WaitForSeconds(timeToCrumble);
        }

        SetCrumbling(true);
        _shadow.SetBaseY(_baseShadowY + _noiseY);

        if (stability < MinStability)
        {
            _fallen = true;
            for (int i = 0; i < _chains.Count; i++)
            {
                _chains[i].Remove(RemoveReasonEnum.Destroyed);
            }
            _chains.Clear();

            // Called once for each slab that falls.
            Managers.Victory.BridgeDestroyed();
            if (_bridgeSection.GetBurned())
            {
                Managers.Achievements.OnAchievement(AchievementEnum.BurnBridge);
            }

            if (_sceneComponentsManager.HasForegroundFeature(FeatureEnum.LavaBridge))
            {
                // Without a lava-bridge feature, the slab stays crumbling and keeps falling under
                // physics.
                yield return SinkCoroutine(LavaSinkSpeed);
            }
        }
        else
        {
            // For example, stability 0.6 gives a minimum y 0.4 below the original position.
            // Position is polled every 0.1 s, and the slab freezes once it passes that point.
            var minY = _originalValues.position.y - MaxCrumbleDistance * (1 - stability);
            var wait = new WaitForSeconds(.1f);
            while (transform.position.y > minY)
            {
                yield return wait;
            }

            SetCrumbling(false);
        }

        _crumbleCoroutine = null;
    }

    private IEnumerator SinkCoroutine(float sinkSpeed)
    {
        LayerMask mask = Managers.Layer.terrainLayerMask;
        // Waits until the slab lands on terrain before it starts sinking.
        while (!groundable.IsTouchingLayers(mask))
        {
            yield return new WaitForSeconds(.1f);
        }

        SetKinematic(true);
        _rigidbody.velocity = Vector2.down * sinkSpeed;

        // Height is checked once per second, so the slab can pass the stop height by up to 0.2.
        float stopHeight = _floatsOnLava ? FloatHeight : DisappearanceHeight;
        while (GetPosition().y > stopHeight)
        {
            yield return new WaitForSeconds(1);
        }
        
        if (_floatsOnLava)
        {
            SetCrumbling(false);
        }
        else
        {
            Remove(RemoveReasonEnum.Destroyed);
        }
    }

    private void SetCrumbling(bool crumbling)
    {
        _crumbling = crumbling;
        // The stored normal properties are updated before RecalculatePhysics, so the recalculated
        // physics keeps the slab kinematic whenever it is not crumbling.
        _normalProperties.isKinematic = !crumbling;
        RecalculatePhysics();
        SetKinematic(!crumbling);
        if (!crumbling)
        {
            // Stopping also clears any leftover velocity.
            SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
        }
    }

    #endregion
    
    #region IPlatform Members

    public PlatformType GetPlatformType()
    {
        return PlatformType.Bridge;
    }

    #endregion

    /// <summary>
    /// Gravity applies only while crumbling.
    /// </summary>
    public override bool IsIngravid()
    {
        return !_crumbling;
    }

    public bool IsElite()
    {
        return false;
    }


    #region IAttacker Members

    public FactionEnum GetFaction()
    {
        // Damage credited to this slab counts as coming from the players' faction.
        return FactionEnum.Players;
    }

    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
    {
        // Nothing to do.
    }

    public void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        // Nothing to do.
    }

    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false)
    {
        return null;
    }
    #endregion
}
