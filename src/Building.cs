/*
 * Runs a destructible building that counts as a stage objective. At enable it takes a shadow from
 * the pool and keeps the shadow's base at the bottom of its bounds. SetDepth raises the building a
 * few pixels, sets its sort depth and tints it toward a darkened sky colour. Damage lowers health,
 * and a Destroyed damage result starts a death coroutine. That coroutine notifies the objective,
 * save and pickup managers, keeps the bounds' bottom fixed while the death sequence plays, then
 * unregisters and removes the building. Many IEntity members return fixed values or do nothing.
 */
using System.Collections;
using UnityEngine;

public class Building : BaseStructure, IEntity, IObjective
{
    /// <summary>
    /// Z spacing per depth step: with maxDepth 3, depth 0 gets 15 and depth 3 gets 0.
    /// </summary>
    private const int SortingOrderSeparation = 5;
    private static readonly Vector2 ShadowSizeRatio = new(1.0f, 0.2f);
    /// <summary>
    /// The raise at full depth, in pixels, converted to units in SetDepth.
    /// </summary>
    private const float MaxPixelsRaised = 4.0f;

    [Tooltip("Enumerate that identifies this specific building.")]
    public EntityEnum entityEnum;
    public FactionEnum faction;
    public bool isObjective;
    public bool isUnique;
    [Tooltip("Is this building a boss?")]
    public bool isBoss;
    [Tooltip("Icon sprite representation of this building.")]
    public Sprite icon;
    public SimpleSpawner windows;
    public bool depthShading = true;
    /// <summary>
    /// At the deepest level the tint is applied at half strength.
    /// </summary>
    private const float TintFactor = 0.5f;
    /// <summary>
    /// The tint colour is the sky colour moved 80% of the way toward black.
    /// </summary>
    private const float SkyToBlackRatio = 0.8f;
    public Vector2 extraShadowSize = new Vector2(1.0f, 1.0f);

    private PickupManager _pickupManager;
    private SceneComponentsManager _componentsManager;
    private ObjectiveManager _objectiveManager;
    private CanvasManager _canvasManager;
    private SkyManager _skyManager;
    private StructureShadow _shadow;
    private BaseDeathSequence _deathSequence;
    /// <summary>
    /// This only stops the death coroutine from starting; ReduceHealth still lowers _health.
    /// </summary>
    private bool _isIndestructible;
    private int _maxHealth;
    /// <summary>
    /// The collider bottom recorded when dying starts; GetBounds reports it while _dying is set.
    /// </summary>
    private float _baseY;
    private Material _iconMaterial;
    private int _health;
    private bool _dying;
    /// <summary>
    /// The raise applied now, kept so SetVerticalOffset can remove it before applying a new one.
    /// </summary>
    private float _verticalOffset;
    private readonly PhysicalState _physicalState = new();

    protected override void Initialize() {
        _objectiveManager = Managers.Objective;
        base.Initialize();
        _pickupManager = Managers.Pickup;
        _componentsManager = Managers.SceneComponents;
        _canvasManager = Managers.Canvas;
        _skyManager = Managers.Sky;
        _deathSequence = GetComponent<BaseDeathSequence>();
        // A separate copy of the renderer material, so changing its mask index for the icon leaves
        // the building's own look unchanged.
        _iconMaterial = new Material(_renderer.material);
        _iconMaterial.name = name + " Icon";
        _iconMaterial.SetMaskIndex(255);
    }

    protected override void OnEnable() {
        base.OnEnable();
        // A new pooled shadow is taken on every enable and sized from extraShadowSize and
        // ShadowSizeRatio.
        _shadow = Managers.Pool.PopFromPool<StructureShadow>(Managers.Effects.structureShadowPrefab);
        _shadow.AttachTo(this, extraShadowSize, ShadowSizeRatio);
        _shadow.SetBaseY(GetBounds().Bottom().y);
    }

    public override void SetPosition(Vector2 position) {
        base.SetPosition(position);
        // SetPosition can run before OnEnable, as BuildingPlaceholder_Base does before activating
        // the building, when no shadow is attached yet.
        if (_shadow != null) {
            _shadow.SetBaseY(GetBounds().Bottom().y);
        }
    }

    private void Start() {
        _objectiveManager.RegisterStageObjective(this);
    }

    /// <summary>
    /// Returns the BuildingMaterial frequency capped to 0–1, or 1 for any other structure material;
    /// BuildingPlaceholder_Random uses it as a selection weight.
    /// </summary>
    public float GetFrequency() {
        float freq = 1.0f;
        if (structureMaterial is BuildingMaterial material) {
            freq = (float) material.frequency;
            freq = freq.Cap(0.0f, 1.0f);
        }

        return freq;
    }

    public int GetHealth() {
        return _health;
    }

    public int GetMaxHealth() {
        return _maxHealth;
    }

    /// <summary>
    /// Health goes up with max health, so the damage already taken stays the same.
    /// </summary>
    public void AddMaxHealth(int extraHealth) {
        _maxHealth += extraHealth;
        _health += extraHealth;

        _objectiveManager.OnAddMaxHealth(this, extraHealth);
    }

    /// <summary>
    /// With depth 2 and maxDepth 4: raise (int)(4*2/4)=2 pixels, z=(4-2)*5=10, tint ratio
    /// 0.5*2/4=0.25. When maxDepth is 0, the raise and shading are skipped.
    /// </summary>
    public virtual void SetDepth(int depth, int maxDepth) {
        EnsureInitialized();
        if (maxDepth > 0) {
            SetVerticalOffset(SpaceConstants.UnitsPerPixel * (int) (MaxPixelsRaised * depth / maxDepth));
        }

        _renderer.sortingOrder = 0;
        SetZ(this, (maxDepth - depth) * SortingOrderSeparation);

        // Perform depth-based shading
        if (depthShading && maxDepth > 0) {
            SkyInfo skyInfo = _skyManager.GetSkyInfo();
            if (skyInfo != null) {
                Color tint = Color.Lerp(skyInfo.skyColor, Colors.Black, SkyToBlackRatio);
                float ratio = TintFactor * depth / maxDepth;
                _renderer.Colorize(ColorizeType.Tint, tint, ratio);
            } else {
                Log.Err("Sky info not present: can't update building depth shading.");
            }
        }
    }

    private void SetVerticalOffset(float offset) {
        // Removes the old offset before adding the new one, so repeated calls don't stack the
        // raise.
        SetPosition(GetPosition() - Vector2.up * _verticalOffset);
        _verticalOffset = offset;
        SetPosition(GetPosition() + Vector2.up * _verticalOffset);
    }

    public override void SetZ(int sortingLayerID, int sortingOrder) {
        base.SetZ(sortingLayerID, sortingOrder);
        // The windows spawner updates its z after the building's own z changes.
        if (windows != null) {
            windows.UpdateZs();
        }
    }

    /// <summary>
    /// Health is not clamped, so it can go below zero; the boss bar gets the raw value.
    /// </summary>
    public override void ReduceHealth(int damage, IDamageSource source) {
        _health -= damage;

        if (isBoss) {
            _canvasManager.SetBossHealth(_health, _maxHealth);
        }
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true) {
        base.OnIncomingDamage(result, source, react, popNumbers);

        Managers.Achievements.OnEntityDamaged(this, result);

        // Death depends on the damage result's effect, not on _health reaching zero.
        if (!_isIndestructible && result.effect == DamageEffectEnum.Destroyed) {
            StartCoroutine(DeathCoroutine());
        }
    }

    private IEnumerator DeathCoroutine() {
        // Objectives are told the building is dying, then destroyed, before the death animation
        // runs.
        _objectiveManager.OnStageObjectiveDying(this, false);
        _objectiveManager.OnStageObjectiveDestroyed(this);
        Managers.Save.EnemyKilled(entityEnum);
        // Recorded before _dying is set, so GetBounds pins its bottom to this value from the first
        // frame of the death sequence.
        _baseY = _collider.bounds.min.y;
        _dying = true;

        _pickupManager.TargetDestroyed(this);

        // Unregistering and removal wait until the death sequence finishes.
        yield return _deathSequence.DeathCoroutine(Vector2.zero);

        _dying = false;

        Managers.Structure.UnregisterStructure(this);
        Remove(RemoveReasonEnum.Destroyed);
    }

    public FactionEnum GetFaction() {
        return faction;
    }

    public void SetFaction(FactionEnum faction) {
        this.faction = faction;
    }

    public void SetIndestructible(bool indestructible) {
        _isIndestructible = indestructible;
    }

    public bool IsFriendlyFireEnabled() {
        return false;
    }

    public override Vector2 GetCenterOffset() {
        return _collider.GetCenterOffset();
    }

    public Vector2 GetSize() {
        EnsureInitialized();
        return _collider.size;
    }

    public void AttachDebuff(BaseDebuff debuff) {
        Log.Warn("AddDebuff called on building.");
    }

    public void DetachDebuff(BaseDebuff debuff) {
        Log.Warn("RemoveDebuff called on building.");
    }

    public bool IsTargetable(bool checkBounds = true) {
        return false;
    }

    public bool IsStealth() {
        return false;
    }

    public bool IsObjective() {
        return isObjective;
    }

    public bool IsBoss() {
        return isBoss;
    }

    public EntityEnum GetEntityEnum() {
        return entityEnum;
    }

    public Sprite GetIcon() {
        return icon;
    }

    public Material GetIconPalette() {
        return _iconMaterial;
    }

    public int GetIconOrder() {
        return entityEnum.GetIconOrder();
    }

    /// <summary>
    /// Physical state, hit stun and throws have no effect on buildings.
    /// </summary>
    public void SetState(PhysicalStateEnum state, bool enable) { }

    public void SetHitStun(float duration) { }

    public void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity, bool preventRegrab = false) { }

    /// <summary>
    /// The reward value comes from max health, not current health.
    /// </summary>
    public int GetValue() {
        return CurrencyConstants.StructureHealthToValue.Convert(GetMaxHealth());
    }

    /// <summary>
    /// Climb hints show only while health is above zero.
    /// </summary>
    public override bool ShouldDisplayClimbHints() {
        return _health > 0;
    }

    public float GetSubmersion() {
        return 0.0f;
    }

    public bool IsUnderground() {
        // Underground status is judged from the top of the collider.
        return _componentsManager.IsUnderground(_collider.bounds.max.y);
    }

    /// <summary>
    /// While dying, only the bottom edge is replaced with _baseY; the rest comes from the base
    /// bounds.
    /// </summary>
    public override Bounds GetBounds() {
        Bounds bounds = base.GetBounds();
        if (_dying) {
            bounds.min = new Vector2(bounds.min.x, _baseY);
        }
        return bounds;
    }

    public void SetMaxHeight(float maxHeight) {
        // Needs a RandomTileBounder on the same GameObject.
        GetComponent<RandomTileBounder>().SetMaxHeight(maxHeight);
    }

    public void SetMindControlled(bool mindControlled, IEntity master = null) {
        // Buildings do nothing on mind control.
    }

    public bool IsMobile() {
        return false;
    }

    public bool IsElite() {
        return false;
    }

    public EntityEnum GetEntityType() {
        return entityEnum;
    }

    public PhysicalState GetState() {
        return _physicalState;
    }

    public AttackTokenType GetAttackTokenType() {
        return this.GetAttackTokenType_Default();
    }

    public CanAttackEnum CanAttack() {
        return CanAttackEnum.Enabled;
    }

    /// <summary>
    /// Buildings use no ammo, so every shot is allowed.
    /// </summary>
    public bool TrySpendAmmo(int ammoType, bool freeShot) {
        return true;
    }
    public Material GetProjectileMaterial(IProjectile projectile) {
        return null;
    }
    public void OnStartShooting() { }
    public void ApplyRecoil(Vector2 recoil, Vector2 shootVector) { }
    public IDamageSource GetParentDamageSource(bool traverseSubEntities = false) {
        return null;
    }

    public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target) {}
    public void OnOutgoingDamage(DamageResult result, IDamageable target) {}
    public void InstantKill() { }
}
