using UnityEngine;

/// <summary>
/// A destructible weak point part of a <see cref="BaseStructure"/>.
/// </summary>
public class WeakPoint : PoolObject, ITarget
{
    /// <summary>
    /// Scales the summed weak point health added to the parent's max health. With 0.5, fifteen weak
    /// points of 20 health each add 150 to the parent.
    /// </summary>
    [Tooltip("Contribution of weak point health to the parent, particularly compared to other elements like turrets. Higher value = structures have more health (relevant for pickups), and damaging weak points is more important than damaging turrets. ")]
    public float healthContributionFactor = 0.5f;

    /// <summary>
    /// Combined with the contribution factor, this sets how much damage each hit passes to the
    /// parent. Destroying this fraction of all weak point health deals the whole contributed
    /// amount.
    /// </summary>
    [Tooltip("Percentage of total weak point health that needs to be depleted in order to destroy the parent. Higher value = more weak points need to be destroyed.")]
    public float destructionNeededFactor = 0.7f;

    /// <summary>
    /// Shared converter for debris explosion particle counts.
    /// </summary>
    private static readonly IntConverter DamageToParticlesConverter =
        new IntConverter(ratio: 0.3f, constant: 1f);

    public SpriteRenderer cracksRenderer;
    public SpriteRenderer holeRenderer;
    public Sprite[] cracksSprites;
    public Sprite[] holeSprites;
    public int maxHealth;
    public Explosion hitEffectPrefab;
    public Explosion destroyEffectPrefab;
    public AudioClip hitSound;
    public AudioClip destroySound;

    private SceneComponentsManager _componentsManager;
    private FluidManager _fluidManager;
    private TargetManager _targetManager;
    private EffectsManager _effectsManager;
    private CameraManager _cameraManager;
    private PoolManager _objectPool;
    private Collider2D _collider;
    private Bounds _cachedBounds;
    private ITarget _damageReceiver;
    private int _health;
    private OcclusionEnum _occlusion;
    private Material _debrisMaterial;

    private int _stateCount;
    private float _damageTransferFactor;

    /// <summary>
    /// Ensures all objects used by the instance are instantiated in advance.
    /// </summary>
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        if (hitEffectPrefab != null)
        {
            hitEffectPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
        }
        if (destroyEffectPrefab != null)
        {
            destroyEffectPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
        }
    }

    /// <summary>
    /// Retrieves core references.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _componentsManager = Managers.SceneComponents;
        _fluidManager = Managers.Fluid;
        _targetManager = Managers.Target;
        _effectsManager = Managers.Effects;
        _cameraManager = Managers.Camera;
        _objectPool = Managers.Pool;

        _collider = GetComponent<Collider2D>();
        // Crack and hole arrays may differ in length. The longer one sets the number of damage
        // states, and the shorter one is clamped in UpdateSprite.
        _stateCount = Mathf.Max(cracksSprites.Length, holeSprites.Length);
        // With the default values, 0.5 / 0.7 gives about 0.714, so a hit of 10 passes ceil(7.14) =
        // 8 to the receiver.
        _damageTransferFactor = healthContributionFactor / destructionNeededFactor;
    }

    /// <summary>
    /// Sets the control object that will receive damage.
    /// </summary>
    public void SetDamageReceiver(ITarget damageReceiver)
    {
        _damageReceiver = damageReceiver;
        // Registration waits until a receiver exists, because faction and friendly-fire queries go
        // through the receiver.
        _targetManager.Register(this);
    }

    /// <summary>
    /// Returns the control object that receives damage.
    /// </summary>
    public ITarget GetDamageReceiver()
    {
        return _damageReceiver;
    }

    /// <summary>
    /// Sets the debris material upon destruction.
    /// </summary>
    public void SetDebrisMaterial(Material material)
    {
        _debrisMaterial = material;
    }

    /// <summary>
    /// Resets weak point state.
    /// </summary>
    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        _health = maxHealth;
        // Pooled instances must not keep a previous structure's debris material. The populator
        // sets it again after popping.
        _debrisMaterial = null;
        UpdateSprites();
    }

    /// <summary>
    /// Sets the Z value.
    /// </summary>
    public override void SetZ(int sortingLayerID, int sortingOrder)
    {
        gameObject.SetZ(sortingLayerID, sortingOrder);

        // The hole draws just behind the weak point and the cracks draw in front of it, so the
        // pieces keep their layering when the order changes.
        holeRenderer.SetZ(sortingLayerID, sortingOrder - 1);
        cracksRenderer.SetZ(sortingLayerID, sortingOrder + 2);
    }

    /// <summary>
    /// Called by an attachable when added to a target.
    /// </summary>
    public void AddMaxHealth(int health)
    {
        throw new System.NotImplementedException("Weak points should not receive AddMaxHealth calls.");
    }

    /// <summary>
    /// Updates the weak point's sprite accordingly to its current state.
    /// </summary>
    private void UpdateSprites()
    {
        int index = GetStateIndex();
        UpdateSprite(cracksSprites, cracksRenderer, index);
        UpdateSprite(holeSprites, holeRenderer, index);

        // The hole shows only when nothing overlaps the weak point at all. Minor occlusion already
        // hides it.
        holeRenderer.enabled = _occlusion == OcclusionEnum.None;
    }

    /// <summary>
    /// Gets the state index for the current weak point health.
    /// </summary>
    private int GetStateIndex()
    {
        int index;
        if (_health >= maxHealth)
        {
            // Highest health = index 0.
            index = 0;
        }
        else if (_health <= 0)
        {
            // Zero health = index n-1.
            index = _stateCount - 1;
        }
        else
        {
            int damage = maxHealth - _health;
            // Intermediate health maps linearly onto the damage states. With 4 states, max 100 and
            // health 60, the damage is 40, giving 160 / 100 = state 1.
            index = (_stateCount * damage) / maxHealth;
            // Capping at 1 makes even a single point of damage show as damaged. Capping at n-2
            // keeps the final state for zero health only.
            index = index.Cap(1, Mathf.Max(1, _stateCount - 2));
        }

        return index;
    }

    /// <summary>
    /// Updates a sprite.
    /// </summary>
    private void UpdateSprite(Sprite[] sprites, SpriteRenderer renderer, int index)
    {
        if (sprites.Length > 0)
        {
            // Clamping lets a shorter array keep showing its last sprite.
            index = Mathf.Min(index, sprites.Length - 1);
            renderer.sprite = sprites[index];
        }
        else
        {
            renderer.sprite = null;
        }
    }

    /// <summary>
    /// Updates the tangibility of the collider.
    /// </summary>
    private void UpdateTangibility()
    {
        // A destroyed or occluded weak point stops taking collisions.
        _collider.enabled = _health > 0 && !IsOccluded();
    }

    /// <summary>
    /// Gets entity bounds.
    /// </summary>
    public Bounds GetBounds()
    {
        return _collider.GetGlobalBounds();
    }

    /// <summary>
    /// Returns true if the target may currently be damaged.
    /// </summary>
    public bool IsTargetable(bool checkBounds = true)
    {
        bool targetable = _health > 0 && !IsOccluded();
        if (checkBounds)
        {
            // With bounds checking on, off-screen weak points are not offered as targets.
            targetable = targetable && _cameraManager.GetCameraBounds().Contains(GetCenter());
        }
        return targetable;
    }

    /// <summary>
    /// Returns true if the target is stealth.
    /// </summary>
    public bool IsStealth()
    {
        return false;
    }

    /// <summary>
    /// Returns true if the target is invulnerable.
    /// </summary>
    public bool IsInvulnerable()
    {
        return IsOccluded();
    }

    /// <summary>
    /// Returns true if the target is occluded (and effectively invulnerable).
    /// </summary>
    public bool IsOccluded()
    {
        // Relies on the enum order None < Minor < Major < Full. Major and Full block damage, while
        // Minor still allows it.
        return _occlusion >= OcclusionEnum.Major;
    }

    /// <summary>
    /// Returns the target's faction.
    /// </summary>
    public FactionEnum GetFaction()
    {
        return _damageReceiver.GetFaction();
    }

    /// <summary>
    /// Returns the target's type.
    /// </summary>
    public TargetTypeEnum GetTargetType()
    {
        return TargetTypeEnum.WeakPoint;
    }

    /// <summary>
    /// Called by a debuff when attached.
    /// </summary>
    public void AttachDebuff(BaseDebuff debuff)
    {
        debuff.SetZReference(_renderer);
    }

    /// <summary>
    /// Called by an attachable when removed.
    /// </summary>
    public void DetachDebuff(BaseDebuff debuff)
    {
        // Nothing to do.
    }

    /// <summary>
    /// Called by a state-altering effect to enable or disable a state.
    /// </summary>
    public void SetState(PhysicalStateEnum state, bool enable)
    {
        // Weak points ignore state-altering debuffs.
    }

    /// <summary>
    /// Called by a hit-stun debuff when attached.
    /// </summary>
    public void SetHitStun(float duration)
    {
        // Weak points ignore hit-stun debuffs.
    }

    /// <summary>
    /// Deals lethal environment damage, as for any other target.
    /// </summary>
    public void InstantKill()
    {
        DamageUtils.InstantKill(this);
    }

    /// <summary>
    /// Sets whether the target is mind-controlled.
    /// </summary>
    public void SetMindControlled(bool mindControlled, IDamageSource master = null)
    {
        // Weak points never enter mind control.
    }

    /// <summary>
    /// Throws the target.
    /// </summary>
    public void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity = default, bool preventRegrab = false)
    {
        // Weak points cannot be thrown.
    }

    /// <summary>
    /// True if the entity is taking friendly fire damage.
    /// </summary>
    public bool IsFriendlyFireEnabled()
    {
        return _damageReceiver.IsFriendlyFireEnabled();
    }

    /// <summary>
    /// Returns the current health.
    /// </summary>
    public int GetHealth()
    {
        return _health;
    }

    /// <summary>
    /// Returns the intrinsic point value.
    /// </summary>
    public int GetValue()
    {
        return 0;
    }

    /// <summary>
    /// Returns true if the entity is an objective.
    /// </summary>
    public bool IsObjective()
    {
        return false;
    }

    /// <summary>
    /// Returns the strength of the vulnerability.
    /// </summary>
    public VulnerabilityStrength GetVulnerability(VulnerabilityType type)
    {
        return type == VulnerabilityType.Debuff ? VulnerabilityStrength.Normal : VulnerabilityStrength.Immune;
    }

    /// <summary>
    /// Returns true if the entity can sustain direct damage.
    /// </summary>
    public bool IsDirectlyDamageable()
    {
        return true;
    }

    /// <summary>
    /// Returns the attack strength against this object.
    /// </summary>
    public float GetAttackStrength(int damage, VulnerabilityType type)
    {
        return 0;
    }

    /// <summary>
    /// Adjusts an incoming damage object.
    /// </summary>
    public void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
    {
        // Nothing to do.
    }

    /// <summary>
    /// Reduces health, transferring damage to the damage receiver.
    /// </summary>
    public void ReduceHealth(int damage, IDamageSource source)
    {
        _health -= damage;

        // Rounding up means any positive hit passes at least 1 damage to the receiver.
        int transfer = Mathf.CeilToInt(damage * _damageTransferFactor);
        DamageUtils.TransferDamage(source, _damageReceiver, transfer);
    }

    /// <summary>
    /// Called when damage is done.
    /// </summary>
    public void OnIncomingDamage(DamageResult result, IDamageSource source, bool react, bool popNumbers)
    {
        UpdateSprites();

        // Spawn explosions.
        switch (result.effect)
        {
            case DamageEffectEnum.Damaged:
                if (react)
                {
                    SpawnExplosions(false, DamageToParticlesConverter.Convert(result.effectiveDamageAmount));
                }
                break;
            case DamageEffectEnum.Destroyed:
                // Destruction debris is sized from max health rather than from the final hit, so
                // every kill looks the same.
                SpawnExplosions(true, DamageToParticlesConverter.Convert(maxHealth));
                UpdateTangibility();
                // Unregistering stops targeting from picking a dead weak point.
                _targetManager.Unregister(this);
                break;
        }

        // Pop up damage.
        if (popNumbers)
        {
            _effectsManager.PopDamageNumber(result.uncappedDamageAmount, GetCenter(), Colors.White);
        }
    }

    /// <summary>
    /// Spawns the explosions.
    /// </summary>
    private void SpawnExplosions(bool destroyed, int debrisCount)
    {
        Explosion prefab = destroyed ? destroyEffectPrefab : hitEffectPrefab;
        Explosion explosion = _objectPool.PopFromPool(prefab);
        if (explosion != null)
        {
            explosion.SetOverrideSound(destroyed ? destroySound : hitSound);
            explosion.Init(this);
            explosion.SetBackground();
        }

        if (_debrisMaterial != null)
        {
            DebrisExplosion debrisExplosion = _objectPool.PopFromPool(_effectsManager.debrisPrefab);
            if (debrisExplosion != null)
            {
                debrisExplosion.Init(transform.position);
                debrisExplosion.SetZ(this, 1);
                debrisExplosion.SetMaterial(_debrisMaterial);
                debrisExplosion.SetParticleCount(debrisCount);
            }
        }
    }

    /// <summary>
    /// Gets the submersion in fluid (0.0 - 1.0).
    /// </summary>
    public float GetSubmersion()
    {
        return _fluidManager.GetSubmersion(_collider.bounds);
    }

    /// <summary>
    /// Returns true if the entity is below the ground.
    /// </summary>
    public bool IsUnderground()
    {
        return _componentsManager.IsUnderground(_collider.bounds.min.y);
    }

    /// <summary>
    /// Called when the occlusion procedure starts.
    /// </summary>
    public void OcclusionStart()
    {
        // Bounds are cached once per pass, so every occluder added in the pass is tested against
        // the same box.
        _cachedBounds = GetBounds();
        _occlusion = OcclusionEnum.None;
    }

    /// <summary>
    /// Called to add occluders after the occlusion procedure starts.
    /// </summary>
    public void AddOccluder(IOccluder occluder)
    {
        OcclusionEnum occlusion = CalculateOcclusion(occluder.GetOccluderBounds());
        if (occlusion > _occlusion)
        {
            // Keeps the strongest occlusion found among all occluders in this pass.
            _occlusion = occlusion;
        }
    }

    /// <summary>
    /// Called when the occlusion procedure ends.
    /// </summary>
    public void OcclusionEnd()
    {
        // Sprites and the collider are refreshed only once every occluder has been added.
        UpdateSprites();
        UpdateTangibility();
    }

    /// <summary>
    /// Calculates the occlusion on the weak point.
    /// </summary>
    private OcclusionEnum CalculateOcclusion(Bounds occluderBounds)
    {
        bool containsL = occluderBounds.Contains(_cachedBounds.min);
        bool containsR = occluderBounds.Contains(_cachedBounds.max);
        OcclusionEnum occlusion;
        // Full means the occluder contains both corners. Major means it contains only the pivot.
        // Minor means it merely overlaps.
        if (containsL && containsR)
        {
            occlusion = OcclusionEnum.Full;
        }
        else if (occluderBounds.Contains(transform.position))
        {
            occlusion = OcclusionEnum.Major;
        }
        else if (occluderBounds.Intersects(_cachedBounds))
        {
            occlusion = OcclusionEnum.Minor;
        }
        else
        {
            occlusion = OcclusionEnum.None;
        }

        return occlusion;
    }

    /// <summary>
    /// Sets whether the target is mind controlled.
    /// </summary>
    public void SetMindControlled(bool mindControlled, IEntity master = null)
    {
        // No mind control for structure weak points.
    }

    /// <summary>
    /// Returns true if the entity can be commanded to move by a command like the ultimate.
    /// </summary>
    public bool IsMobile()
    {
        return false;
    }

    /// <summary>
    /// Returns true if the entity is the player.
    /// </summary>
    public bool IsPlayer()
    {
        return false;
    }

    /// <summary>
    /// Gets what kind of actor this is.
    /// </summary>
    public override AttachableEnum GetAttachableType()
    {
        return AttachableEnum.Structure;
    }

    /// <summary>
    /// For debug use only.
    /// </summary>
    public void DebugRestore()
    {
        if (_health <= 0)
        {
            _targetManager.Register(this);
        }
        _health = maxHealth;
    }
}
