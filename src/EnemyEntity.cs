/*
 * Implements a hostile entity that reports to the objective, enemy and pickup managers over its
 * life. Register marks it as objective or boss and hands it to the objective manager; Spawn adds
 * it to the enemy manager and starts a softlock watchdog for non-boss objectives and a pulsing
 * outline for elites. On death, Die unregisters it and reports the kill before the base death
 * runs, PostDeath raises the destroyed event, and Remove lets the pickup manager award drops plus
 * any stage bonus. Its value and allowed world tiers come from inspector fields, with elites
 * shifted by a tier offset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyEntity : AIEntity, IObjective {
    [Tooltip("Value of this enemy: this determines what enemies spawn as difficulty goes up, and how many points and scraps are awarded when this enemy is destroyed.")]
    public int value = 1;
    [Tooltip("Extra value added to its enemy per point of health. This should only be used for enemies with variable health, like Supertanks and Battleships.")]
    public float valuePerHealth;
    [Tooltip("Minimum world tier where this enemy starts appearing.")]
    public int minWorldTier = 1;
    [Tooltip("Maximum world tier after which this enemy stops appearing.")]
    public int maxWorldTier = 6;
    [Tooltip("Is this enemy the elite version of a base enemy?")]
    public bool isElite;
    [Tooltip("Icon sprite representation of this enemy.")]
    public Sprite icon;
    
    private const float MaxOffStageTime = 10;
    
    private EventManager _eventManager;
    private EnemyManager _enemyManager;
    private PickupManager _pickupManager;
    private CanvasManager _canvasManager;
    private PreferencesManager _preferencesManager;
    
    private bool _isObjective;
    private bool _isBoss;
    private Material _iconPalette;
    private bool _hasEverShapeshifted;
    
    protected override void Initialize() {
        base.Initialize();
        
        _eventManager = Managers.Event;
        _enemyManager = Managers.Enemy;
        _pickupManager = Managers.Pickup;
        _canvasManager = Managers.Canvas;
        _preferencesManager = Managers.Preferences;
        // new Material copies the active form's sprite material, so the icon palette is a separate
        // instance from the renderer's.
        _iconPalette = new Material(GetActiveForm().GetSpriteRenderer().material);
    }
    
    /// <summary>
    /// Expected before Spawn, because Spawn reads IsObjective and IsBoss to decide whether to start
    /// the watchdog.
    /// </summary>
    public void Register(bool isObjective, bool isBoss) {
        _isObjective = isObjective;
        _isBoss = isBoss;
        
        _objectiveManager.RegisterStageObjective(this);
    }
    
    public override void AddMaxHealth(int extraHealth) {
        base.AddMaxHealth(extraHealth);
        
        _objectiveManager.OnAddMaxHealth(this, extraHealth);
    }
    
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);
        
        // Cleared each time the entity is popped, so HasShapeshifted reads false until the next
        // ShapeshiftCoroutine.
        _hasEverShapeshifted = false;
    }

    public override void Spawn(SpawnCauseEnum cause) {
        base.Spawn(cause);
        
        _enemyManager.RegisterEnemy(this);
        
        // Prevent Softlocking
        if (IsObjective() && !IsBoss()) {
            StartCoroutine(WatchDogCoroutine());
        }
        
        if (isElite) {
            // The saw coroutine feeds an intensity into SetEliteAuraIntensity over each
            // AuraPeriod, driving the outline color and width.
            StartCoroutine(TimeUtils.SawCoroutine((float intensity) => SetEliteAuraIntensity(intensity), EliteConstants.AuraPeriod, true));
        }
    }
    
    public bool Spawn(IDistributor distributor) {
        bool success;
        try {
            // If GetNextPosition throws CannotPlaceException, Spawn is skipped and false is
            // returned; the error is logged only in the editor.
            SetSpawnPosition(distributor.GetNextPosition(this));
            Spawn(SpawnCauseEnum.Spawnable_Spawner);
            success = true;
        } catch (CannotPlaceException e) {
            success = false;
            
            if (Managers.Debug.IsEditor()) {
                Debug.LogError(e);
            }
        }
        
        return success;
    }
    
    private void SetEliteAuraIntensity(float intensity) {
        Color color = _preferencesManager.GetWarningColor(intensity);
        // Intensity 0 gives MinAuraWidth and 1 gives MaxAuraWidth; values between are interpolated
        // and rounded to an integer width.
        int outlineWidth = Mathf.RoundToInt(Mathf.Lerp(EliteConstants.MinAuraWidth, EliteConstants.MaxAuraWidth, intensity));
        GetActiveForm().SetOutline(color, outlineWidth);
    }
    
    public override void SetHealth(int health) {
        base.SetHealth(health);
        
        if (_isBoss) {
            _canvasManager.SetBossHealth(GetHealth(), GetMaxHealth());
        }
    }

    public override bool IsObjective() {
        return _isObjective;
    }
    
    public override bool IsElite() {
        return isElite;
    }
    
    public override bool IsBoss() {
        return _isBoss;
    }
    
    public Sprite GetIcon() {
        return icon;
    }
    
    public Material GetIconPalette() {
        return _iconPalette;
    }
    
    public int GetIconOrder() {
        // Elites get an order one lower than their entity type's order.
        int order = entityEnum.GetIconOrder();
        if (isElite) {
            order--;
        }
        return order;
    }
    
    public override VulnerabilityStrength GetVulnerability(VulnerabilityType type) {
        VulnerabilityStrength vulnerability;
        switch(type) {
        case VulnerabilityType.Debuff:
            // Debuffs cannot affect untargetable enemies; bosses resist them strongly and the rest
            // take them normally.
            if (!isTargetable) {
                vulnerability = VulnerabilityStrength.Immune;
            } else if (_isBoss) {
                vulnerability = VulnerabilityStrength.VeryResistent;
            } else {
                vulnerability = VulnerabilityStrength.Normal;
            }
            break;
        
        default:
            vulnerability = base.GetVulnerability(type);
            break;
        }
        
        return vulnerability;
    }
    
    public override void Remove(RemoveReasonEnum reason) {
        // Pickups and the stage bonus are granted only for deaths, not other removal reasons.
        if (reason == RemoveReasonEnum.Death) {
            _pickupManager.TargetDestroyed(this, GetBonusValue());
        }
        base.Remove(reason);
    }
    
    private int GetBonusValue() {
        int bonusValue = 0;
        if (IsObjective()) {
            // The stage bonus is added only when the objective manager's list is already empty and
            // the stage type is defined.
            if (_objectiveManager.GetObjectives().Count == 0 && Managers.GameState.currentStageType != StageTypeEnum.Undefined) {
                bonusValue += (int) ((ActionStageInfo) Managers.ActionScene.GetStage()).bonusValue;
            }
        }
        
        return bonusValue;
    }

    public override void AdjustOutgoingDamage(ActualDamage damage, IDamageable target) {
        if (isElite) {
            // Elite damage is multiplied by a constant; non-elite damage passes unchanged, since
            // the base method is not called.
            damage.Amplify(EliteConstants.EliteDamageMultiplier);
        }
    }
    
    protected override void Die(DamageResult result) {
        // Unregistering and reporting the kill happen before base.Die runs.
        _enemyManager.UnregisterEnemy(this);
        
        Managers.Save.EnemyKilled(entityEnum, isElite);
        _objectiveManager.OnStageObjectiveDying(this, false);
        
        base.Die(result);
    }

    protected override void PostDeath() {
        _eventManager.OnEnemyDestroyed(this);
        
        base.PostDeath();
    }

    public override int GetValue() {
        // Example: value 1, valuePerHealth 0.5 and max health 50 give 1 + 25 = 26; the int cast
        // truncates any fraction.
        return value + (int)(GetMaxHealth() * valuePerHealth);
    }
    
    public bool CanSpawnInWorldTier() {
        int worldTierReached = Managers.GameState.WorldTierReached;
        // Both bounds are inclusive and already include the elite offset.
        return GetMinWorldTier() <= worldTierReached && worldTierReached <= GetMaxWorldTier();
    }
        
    public int GetMinWorldTier() {
        return GetAdjustedWorldTier(minWorldTier);
    }
    
    public int GetMaxWorldTier() {
        return GetAdjustedWorldTier(maxWorldTier);
    }
    
    private int GetAdjustedWorldTier(int baseTier) {
        int adjustedTier = baseTier;
        if (IsElite()) {
            adjustedTier += EliteConstants.EliteWorldTierOffset;
        }
        
        // Cap bounds the tier between 1 and LastWorldTier after the elite offset is added.
        adjustedTier = adjustedTier.Cap(1, GameConstants.LastWorldTier);
        return adjustedTier;
    }
    
    public override FactionEnum GetOriginalFaction() {
        return FactionEnum.Enemies;
    }
    
    public override IEnumerator ShapeshiftCoroutine(int newFormIndex, bool voluntary = true, bool animate = true) {
        _hasEverShapeshifted = true;
        yield return base.ShapeshiftCoroutine(newFormIndex, voluntary, animate);
    }
    
    public bool HasShapeshifted() {
        return _hasEverShapeshifted;
    }
  
    private IEnumerator WatchDogCoroutine() {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        
        // The bounds are read once when the watchdog starts and reused on every physics step.
        Bounds sceneBounds = _sceneManager.GetSceneBounds();
        float lastOnStage = Time.time;
        while (GetHealth() > 0) {
            if (sceneBounds.Contains(GetCenter())) {
                lastOnStage = Time.time;
            } else if (Time.time - lastOnStage >= MaxOffStageTime) {
                Log.Err("Enemy " + name + " has been off stage for " + MaxOffStageTime + " seconds; self-destructing to prevent softlock.");
                InstantKill();
            }
            
            yield return wait;
        }
    }
        
    private class RecentDamager
    {
        public IDamageSource source;
        public float expiration;
        
        public RecentDamager(IDamageSource source, float expiration)
        {
            this.source = source;
            this.expiration = expiration;
        }
    }
}
