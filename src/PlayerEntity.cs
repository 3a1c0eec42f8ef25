/*
 * Base behaviour shared by player-controlled actors. It forwards health, faction, ammo and
 * ultimate charge to the ActionPlayer component, which holds that state. It also keeps an optional
 * special form that overrides the base active form and a camera lock position. Spawn
 * invulnerability is chosen by spawn cause, and the low-health tint and ultimate aura run as
 * coroutines. Outgoing damage feeds charge to every form's modules and may spawn an ultimate
 * pickup. Incoming damage adds ultimate charge and haptics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayerEntity : ActorEntity
{
    /// <summary>
    /// Period passed to the low-health saw coroutine.
    /// </summary>
    private const float LowHealthEffectPeriod   = 1f;

    /// <summary>
    /// Outline width range for the ultimate aura, interpolated in GetUltimateAuraWidth.
    /// </summary>
    private const int MinUltimateAuraWidth      = 1;
    private const int MaxUltimateAuraWidth      = 3;
    private const float UltimateAuraPeriod      = 0.5f;
    /// <summary>
    /// Intensity used for the aura while the ultimate is charged. OnIncomingDamage also passes it
    /// as a duration.
    /// </summary>
    private const float UltimateChargedAuraIntensity = 0.2f;

    public delegate void ProjectileShotDelegate(BaseProjectile projectile);

    [Tooltip("Player forms.")]
    public PlayerForm[] formPrefabs = null;
    /// <summary>
    /// Raised from OnProjectileShot after haptics fire. It may be null.
    /// </summary>
    public ProjectileShotDelegate projectileShotEvent = null;

    // Managers
    protected VictoryManager _victoryManager = null;
    protected PlayersManager _playersManager = null;
    protected HapticsManager _hapticsManager = null;
    protected PreferencesManager _preferencesManager = null;
    protected HintsManager _hintsManager = null;

    protected ActionPlayer _player = null;
    /// <summary>
    /// Slot copied from the player state on each positional Spawn.
    /// </summary>
    protected int _playerSlot = 0;

    /// <summary>
    /// While true, GetTrackPosition returns _lockCameraPosition instead of following the form.
    /// </summary>
    private bool _lockCamera                = false;
    private Vector2 _lockCameraPosition     = default(Vector2);
    /// <summary>
    /// When not null, this overrides the base active form in GetActiveForm.
    /// </summary>
    private PlayerForm _specialForm         = null;

    /// <summary>
    /// Non-null exactly while the low-health effect runs. UpdateLowHealthEffect uses it to start
    /// and stop that effect only once.
    /// </summary>
    private Coroutine _lowHealthEffectCoroutine = null;

    // Ultimate aura
    private float _ultimateAuraIntensity    = 0;
    /// <summary>
    /// Non-null while the aura runs. The coroutine rereads _ultimateAuraIntensity every tick.
    /// </summary>
    private Coroutine _ultimateAuraCoroutine = null;

    public abstract bool IsPilot();
    public abstract void ShowPlayerNumberHint(SpawnCauseEnum origin);

    protected override void Initialize()
    {
        // _player is set before base.Initialize, so the forwarding overrides in this class have a
        // target if the base calls them.
        _player = GetComponent<ActionPlayer>();
        base.Initialize();

        _victoryManager = Managers.Victory;
        _playersManager = Managers.Players;
        _hapticsManager = Managers.Haptics;
        _preferencesManager = Managers.Preferences;
        _hintsManager = Managers.Hints;
    }

    protected void FixedUpdate()
    {
        // Cooldowns advance on every form, not only the active one, by one physics step each fixed
        // update.
        ForEachForm((form) => 
            ((PlayerForm)form).AdvanceCooldowns(Time.fixedDeltaTime)
        );
    }

    public override Form GetActiveForm()
    {
        if (_specialForm != null)
        {
            return _specialForm;
        }
        return base.GetActiveForm();
    }

    public override void Spawn(SpawnCauseEnum cause)
    {
        // Spawning without a position logs an error and reuses the current position.
        Log.Err("Player entity spawned without position or source.");
        Spawn(GetPosition(), cause);
    }

    public virtual void Spawn(Vector2 position, SpawnCauseEnum cause)
    {
        // The base spawn runs first. The slot is then cached, and the active form's spawn
        // coroutine receives the position.
        base.Spawn(cause);
        _playerSlot = GetPlayer().GetState().playerSlot;
        StartCoroutine(((PlayerForm)GetActiveForm()).SpawnCoroutine(position, cause));
    }

    public void StartSpawnInvulnerability(SpawnCauseEnum origin)
    { 
        // The InvulnerablePlayers debug flag gives effectively endless invulnerability.
        // SkipSpawnInvulnerability gives none.
        if (_debugManager.GetFlag(DebugFlagEnum.InvulnerablePlayers))
        {
            StartInvulnerability(float.MaxValue, 0);
        }
        else if (!_debugManager.GetFlag(DebugFlagEnum.SkipSpawnInvulnerability))
        {
            TimeConstants.InvulTimes durations = null;
            // Causes not listed here leave durations null and grant no invulnerability. Entrance
            // causes pick pilot or Calsatia timings through IsPilot.
            switch (origin)
            {
                case SpawnCauseEnum.Player_CalsatiaEntrance:
                case SpawnCauseEnum.Player_PilotEntrance:
                case SpawnCauseEnum.Player_DebugPreinitialized:
                    durations = IsPilot() ?
                                TimeConstants.PilotPostIntroInvulTimes :
                                TimeConstants.CalsatiaPostIntroInvulTimes;
                    break;
                case SpawnCauseEnum.Player_DeliveryCapsule:
                    durations = TimeConstants.DeliveryCapsuleInvulTimes;
                    break;
                case SpawnCauseEnum.Player_EjectPilot:
                case SpawnCauseEnum.Player_RideCalsatia:
                    durations = TimeConstants.EjectOrRideInvulTimes;
                    break;
                case SpawnCauseEnum.Player_UltimateEjectPilot:
                    durations = TimeConstants.UltimateEjectInvulTimes;
                    break;
                default:
                    break;
            }
            if (durations != null)
            {
                StartInvulnerability(durations.unblinking, durations.blinking);
            }
        }
    }

    public override void AddMaxHealth(int health)
    {
        // Max health belongs to ActionPlayer, so this entity rejects direct increases.
        throw new System.NotImplementedException("Players should not receive AddMaxHealth calls.");
    }

    public override bool IsInvulnerable()
    {
        // Any one of three sources makes the player invulnerable: the base state, an ultimate in
        // progress, or the players manager.
        return base.IsInvulnerable() || IsUltimateInProgress() || _playersManager.ArePlayersInvulnerable();
    }

    public override bool IsFriendlyFireEnabled()
    {
        return false;
    }

    public override List<Form> GetFormPrefabs(bool includeSelf)
    {
        var list = base.GetFormPrefabs(includeSelf);
        // formPrefabs must be non-null here, because List.AddRange throws on null.
        list.AddRange(formPrefabs);
        return list;
    }

    public void LockCameraPosition(bool lockCamera)
    {
        // The position is captured only when the lock turns on. Repeated lock calls keep the first
        // position.
        if (lockCamera && !_lockCamera)
        {
            _lockCameraPosition = GetActiveForm().transform.position;
        }
        _lockCamera = lockCamera;
    }

    public override bool IsObjective()
    {
        return false;
    }

    public override VulnerabilityStrength GetVulnerability(VulnerabilityType type)
    {
        // Debuffs are always resisted strongly, or fully ignored under the PlayersImmuneToDebuffs
        // debug flag. Other types use the base rule.
        if (type == VulnerabilityType.Debuff)
        {
            if (_debugManager.GetFlag(DebugFlagEnum.PlayersImmuneToDebuffs))
            {
                return VulnerabilityStrength.Immune;
            }
            return VulnerabilityStrength.VeryResistent;
        }
        return base.GetVulnerability(type);
    }

    public override int GetValue()
    {
        return 0;
    }

    public Vector2 GetTrackPosition()
    {
        // Priority order: the locked camera position, then the active form's track position, then
        // the entity position when no form is active.
        if (_lockCamera)
        {
            return _lockCameraPosition;
        }
        else if (GetActiveForm() != null)
        {
            return GetActiveForm().GetTrackPosition();
        }
        else
        { 
            return GetPosition();
        }
    }

    public override void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly)
    {
        // The base adjustment runs first, so ActionPlayer adjusts damage that has already been
        // modified.
        base.AdjustIncomingDamage(damage, source, directly);

        _player.AdjustIncomingDamage(damage);
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react, bool popNumbers)
    {
        base.OnIncomingDamage(result, source, react, popNumbers);
        if (result.effect == DamageEffectEnum.Damaged)
        {
            // Post-hit invulnerability uses 0.2 and 1.5 in the unblinking, blinking order seen in
            // StartSpawnInvulnerability.
            StartInvulnerability(UltimateChargedAuraIntensity, 1.5f);
        }
        // Charge is added for every damage result, not only Damaged, in proportion to the
        // effective amount. Haptics use the uncapped amount.
        _player.AddUltimateCharge(result.effectiveDamageAmount * DamageConstants.UltimateChargeMultiplierFromIncomingDamage);
        _hapticsManager.OnPlayerHurt(_player.GetInput().GetMethod(), result.uncappedDamageAmount);
    }

    protected override void PostDeath()
    {
        // The players manager is told first, with the active form's post-death delay, before base
        // cleanup.
        NotifyPlayerDead();
        base.PostDeath();
    }

    protected void NotifyPlayerDead()
    {
        _playersManager.PlayerDead(_player, ((PlayerForm)GetActiveForm()).GetPostDeathDelay());
    }

    public override FactionEnum GetFaction()
    {
        return _player.GetFaction();
    }

    /// <summary>
    /// All health operations forward to ActionPlayer, so health is stored there and not on this
    /// entity.
    /// </summary>
    public override void SetHealth(int health)
    {
        _player.SetHealth(health);
    }

    public override int GetHealth()
    {
        return _player.GetHealth();
    }

    public override int GetMaxHealth()
    {
        return _player.GetMaxHealth();
    }

    public override void RestoreHealth(int healing)
    {
        _player.RestoreHealth(healing);
    }

    public override void ReduceHealth(int damage, IDamageSource source)
    {
        _player.ReduceHealth(damage, source);
    }

    public ActionPlayer GetPlayer()
    {
        return _player;
    }

    public ActionPlayer RetrievePlayer()
    {
        // Unlike GetPlayer, this finds the player in the parents when _player has not been set
        // yet.
        if (_player == null)
        {
            _player = GetComponentInParent<ActionPlayer>();
        }
        return _player;
    }

    protected override void OnLockedActionAttempted(ActionCategory action)
    {
        // A locked action only gives fail haptics for this player's slot.
        Managers.Haptics.OnMenuCommand(CommandResultEnum.Fail, GetPlayerState().playerSlot);
    }


    public override void UpdateColorization()
    {
        // The low-health and ultimate effects are re-evaluated after every base colorization
        // update.
        base.UpdateColorization();
        UpdateLowHealthEffect();
        UpdateUltimateChargedEffect();
    }

    public void UpdateLowHealthEffect()
    {
        bool isLowHealth = _player.IsLowHealth();
        // The effect starts only when entering low health and stops only when leaving it. Leaving
        // also resets the tint to 0.
        if (isLowHealth && _lowHealthEffectCoroutine == null)
        {
            _lowHealthEffectCoroutine = StartCoroutine(TimeUtils.SawCoroutine(SetLowHealthColorization, LowHealthEffectPeriod, false, 0.1f));
        }
        else if (!isLowHealth && _lowHealthEffectCoroutine != null)
        {
            StopCoroutine(_lowHealthEffectCoroutine);
            _lowHealthEffectCoroutine = null;
            SetLowHealthColorization(0f);
        }
    }

    private void SetLowHealthColorization(float value)
    {
        SetColorization(ColorizeSourceEnum.LowHealth, ColorizeType.Replace, _preferencesManager.GetWarningColor(), value);
    }

    public void UpdateUltimateChargedEffect()
    {
        // A charged ultimate yields intensity 0.2. Otherwise the intensity is 0, which stops the
        // aura.
        float intensity = _player.IsUltimateCharged() ? UltimateChargedAuraIntensity : 0f;
        SetUltimateAuraIntensity(intensity);
    }

    public void SetUltimateAuraIntensity(float intensity)
    {
        // The DisableUltimateAura debug flag forces 0 whatever was requested.
        if (_debugManager.GetFlag(DebugFlagEnum.DisableUltimateAura))
        {
            intensity = 0;
        }
        _ultimateAuraIntensity = intensity;
        // At 0 the coroutine stops and every form's outline is cleared. Negative values neither
        // start nor stop it.
        if (intensity == 0 && _ultimateAuraCoroutine != null)
        {
            StopCoroutine(_ultimateAuraCoroutine);
            _ultimateAuraCoroutine = null;
            foreach (var form in _forms)
            {
                form.SetOutline(Colors.Transparent, 0);
            }
        }
        // A change between two positive intensities needs no restart, because the running
        // coroutine reads the field each tick.
        if (intensity > 0 && _ultimateAuraCoroutine == null)
        {
            _ultimateAuraCoroutine = StartCoroutine(UltimateAuraCoroutine());
        }
    }

    private IEnumerator UltimateAuraCoroutine()
    {
        yield return TimeUtils.SawCoroutine((x) => { 
            // Only the active form gets the outline each tick. Clearing, by contrast, covers all
            // forms.
            GetActiveForm().SetOutline(GetUltimateAuraColor(_ultimateAuraIntensity, x), GetUltimateAuraWidth(_ultimateAuraIntensity, x));
        }, UltimateAuraPeriod, true, 0.1f);
    }

    private Color GetUltimateAuraColor(float intensity, float cycle)
    {
        Color color = Colors.UltimateColor;
        // With intensity 0.2 the alpha is 0.1 at cycle 0 and reaches Colors.UltimateColor at cycle
        // 1.
        color.a = intensity * 0.5f;
        return Color.Lerp(color, Colors.UltimateColor, cycle);
    }

    private int GetUltimateAuraWidth(float intensity, float cycle)
    {
        // With intensity 0.2 the lerp factor peaks at 0.2, giving 1 + 0.2 × 2 = 1.4. That rounds
        // to 1, so the charged aura stays 1 wide.
        return Mathf.RoundToInt(Mathf.Lerp(MinUltimateAuraWidth, MaxUltimateAuraWidth, intensity * cycle));
    }

    protected override Color GetDamageNumbersColor()
    {
        return Colors.LightRed;
    }

    public override CanAttackEnum CanAttack()
    {
        var result = base.CanAttack();
        if (result == CanAttackEnum.Enabled)
        {
            // Only an Enabled result is downgraded, to Disabled_Dead when health is at or below 0.
            // Other base results pass through.
            if (_player.GetHealth() <= 0)
            {
                result = CanAttackEnum.Disabled_Dead;
            }
        }
        return result;
    }

    public override void OnOutgoingDamage(DamageResult result, IDamageable target)
    {
        base.OnOutgoingDamage(result, target);
        float charge = GetChargeFromOutgoingDamage(result, target.GetTargetType());
        // Charge is scheduled only when it is positive.
        if (charge > 0)
        {
            ScheduleAddCharge(charge, target.GetPosition());
        }

        switch (result.rangeType)
        {
            case AttackRangeType.Projectile:
            case AttackRangeType.ResonantProjectile:
                // projectile haptics are handled by whoever spawned the projectile
                break;
            default: 
                Managers.Haptics.OnPlayerDealtDamage(GetPlayerState().inputMethod, result.uncappedDamageAmount);
                break;
        }
    }

    private float GetChargeFromOutgoingDamage(DamageResult damageResult, TargetTypeEnum targetType)
    {
        // For example, 10 effective damage with a multiplier of 0.5 gives 5. Destroying the target
        // adds its ChargeFromDestroying bonus.
        float value = damageResult.effectiveDamageAmount * DamageConstants.ChargeMultiplierFromHitting[targetType];
        if (damageResult.effect == DamageEffectEnum.Destroyed)
        {
            value += DamageConstants.ChargeFromDestroying[targetType];
        }
        return value;
    }

    protected virtual void ScheduleAddCharge(float charge, Vector2 origin)
    {
        // Let the form apply its charge bonus adjustments
        ForEachForm((form) => 
            ((PlayerForm)(form)).GetModuleHandler().ScheduleAddCharge(origin, _player, form.GetFormIndex(), charge)
        );

        // Spawn charge pickup traveler...
        if (!IsUltimateInProgress() && _player.IsActive() && !_player.IsUltimateCharged())
        {
            var pickup = Managers.Pickup.CreatePickupTraveler(origin, PickupType.Ultimate, _player);
            pickup.charge = charge;
        }
    }

    public virtual void AddEjectCharge(float charge)
    {
        // The base refuses eject charge. Only overriding subclasses accept it.
        Log.Err("Tried to add eject charge to non-Calsatia player.");
    }

    public bool IsUltimateInProgress()
    {
        return IsState(PhysicalStateEnum.Ultimate);
    }

    public virtual CalsatiaType GetCalsatiaType()
    {
        return CalsatiaType.Unknown;
    }

    public virtual PilotType GetPilotType()
    {
        return PilotType.Unknown;
    }

    public PlayerForm ChangeSpecialForm(PlayerForm specialForm)
    {
        // The old form is read before _specialForm changes, because afterwards GetActiveForm
        // returns the new form, which is then initialised from the old one.
        var oldForm = GetActiveForm();
        _specialForm = specialForm;
        GetActiveForm().InitializeFrom(oldForm);

        return (PlayerForm)oldForm;
    }

    public void RevertSpecialForm()
    {
        // The base form becomes active again and is initialised from the special form being
        // dropped.
        var oldForm = GetActiveForm();
        _specialForm = null;
        GetActiveForm().InitializeFrom(oldForm);
    }

    public PlayerInput GetInput()
    {
        return _player.GetInput();
    }

    public PlayerState GetPlayerState()
    {
        return _player.GetState();
    }

    public bool IsUltimateCharged()
    {
        return _player.IsUltimateCharged();
    }

    public void EmptyUltimateCharge()
    {
        _player.EmptyUltimateCharge();
    }

    public bool IsLowHealth()
    {
        return _player.IsLowHealth();
    }

    public bool UsesAmmo()
    {
        return GetAttackLimiter().UsesAmmo();
    }

    public override bool TrySpendAmmo(int ammoType, bool freeShot = false)
    {
        // With InfiniteAmmo set, the limiter is never asked and no ammo is spent.
        return _debugManager.GetFlag(DebugFlagEnum.InfiniteAmmo) || GetAttackLimiter().TrySpend(ammoType, freeShot);
    }

    public void SetAmmo(int[] ammo)
    {
        GetAttackLimiter().SetAmmo(ammo);
    }

    public int GetAmmoTypes()
    {
        return GetAttackLimiter().GetAmmoTypes();
    }

    /// <summary>
    /// Fills the caller's array rather than returning a new one.
    /// </summary>
    public void GetAmmo(int[] ammo)
    {
        GetAttackLimiter().GetAmmo(ammo);
    }

    public IPlayerAttackLimiter GetAttackLimiter()
    {
        return _player.GetAttackLimiter();
    }

    public PlayerInfo GetPlayerInfo()
    {
        return _player.GetInfo();
    }

    public void OnProjectileShot(BaseProjectile projectile, float hapticsIntensity)
    {
        // Haptics fire first, then subscribers, if any, receive the projectile.
        Managers.Haptics.OnPlayerProjectile(_player.GetState().inputMethod, hapticsIntensity);
        projectileShotEvent?.Invoke(projectile);
    }

    /// <summary>
    /// formIndex indexes _forms directly and must be in range.
    /// </summary>
    public void AddModuleCharge(int formIndex, int moduleIndex, float charge)
    {
        ((PlayerForm)(_forms[formIndex])).AddModuleCharge(moduleIndex, charge);
    }

    public override bool IsPlayer()
    {
        return true;
    }

    public override FactionEnum GetOriginalFaction()
    {
        return FactionEnum.Players;
    }

    public override EntityEnum GetEntityType()
    {
        return EntityEnum.Player;
    }

    protected override void Die(DamageResult result)
    {
        base.Die(result);
        // The killer is recorded only when both the damage source and its root entity exist.
        if (result.source != null)
        {
            var killedByEntity = result.source.GetRootEntity(true);
            if (killedByEntity != null)
            {
                Managers.Save.KilledByEnemy(killedByEntity.GetEntityType(), killedByEntity.IsElite(), IsPilot());
            }
        }
    }
}
