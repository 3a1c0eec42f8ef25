/*
 * Base for entities built from one or more interchangeable Form components. The entity delegates
 * position, movement, bounds, facing, visibility and damage hooks to whichever form is active. It
 * keeps shared state itself: health through abstract members, faction and master, a PhysicalState
 * whose changes drive form reactions, debuffs that also act as damage adjusters, colorization
 * layers, and invulnerability and hit stun timers. Forms are created during Initialize, indexed by
 * the order they are added, and swapped by shapeshift coroutines that wait for the active form to
 * cancel its action. Incoming damage runs the adjusters, then a reaction coroutine that may end in
 * Die, DeathCoroutine, PostDeath and Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for most entities with abilities.
/// </summary>
public abstract class ActorEntity : Spawnable, IEntity, ITarget, IDamageable, IAttachable, IBounded, IComponent, IDamageSource, IGunEmplacement, IVisible {
    public delegate void FormDelegate(Form form);

    public delegate void RemoveDelegate(ActorEntity entity, RemoveReasonEnum reason);

    public delegate void ShapeshiftDelegate();
    [Tooltip("Can this entity be a valid target?")]
    public bool isTargetable = true;
    [Tooltip("Minimum time between shapeshifts (counted from the start of a shapeshift to the next).")]
    public float shapeshiftCooldown;

    /// <summary>
    /// Debuffs attached through AttachDebuff; each one is also in _damageAdjusters, so the two
    /// lists are edited together.
    /// </summary>
    private readonly List<BaseDebuff> _debuffs = new List<BaseDebuff>();
    /// <summary>
    /// Holds debuffs plus any adjusters registered directly; iterated in insertion order for
    /// incoming and outgoing damage adjustment and for damage notifications.
    /// </summary>
    private readonly List<IDamageAdjuster> _damageAdjusters = new List<IDamageAdjuster>();
    /// <summary>
    /// Subscribed in Initialize so every state toggle goes through OnStateChanged; reset on each
    /// pool pop.
    /// </summary>
    private readonly PhysicalState _state = new PhysicalState();
    /// <summary>
    /// A form's position in this list is its index, as given to the form in AddForm.
    /// </summary>
    protected List<Form> _forms = new List<Form>();

    protected TargetManager _targetManager;
    protected EffectsManager _effectsManager;
    protected DebugManager _debugManager;
    protected DebuffManager _debuffManager;
    protected HazardManager _hazardManager;
    private CameraManager _cameraManager;
    private AchievementsManager _achievementsManager;

    private EntityHistory _history;

    protected bool _spawned;
    /// <summary>
    /// Time.time at which timed invulnerability ends; -1 means none, and StartInvulnerability only
    /// ever moves it later.
    /// </summary>
    private float _invulnerableUntil = -1f;
    /// <summary>
    /// Time.time at which hit stun ends; -1 marks no running timer, which Update checks before
    /// clearing the HitStun state.
    /// </summary>
    private float _hitStunUntil = -1f;
    protected Bounds _defaultBounds;
    /// <summary>
    /// Index into _forms; it is not range-checked when set, and GetActiveForm returns null when it
    /// is past the end.
    /// </summary>
    private int _activeFormIndex;
    protected FactionEnum _currentFaction;
    protected IEntity _master;
    /// <summary>
    /// Time.time before which a non-forced shapeshift is refused by CanShapeshift.
    /// </summary>
    private float _shapeshiftCooldownUntil;

    /// <summary>
    /// Holds at most one entry per ColorizeSourceEnum, which SetColorization enforces; cleared on
    /// each enable.
    /// </summary>
    protected List<Colorization> _colorizations = new List<Colorization>();
    private Coroutine _blinkCoroutine;

    public abstract void SetHealth(int health);
    public abstract int GetHealth();
    public abstract int GetMaxHealth();
    public abstract void AddMaxHealth(int health);
    public abstract FactionEnum GetOriginalFaction();

    public event ShapeshiftDelegate onShapeshift;
    public event RemoveDelegate onRemove;

    /// <summary>
    /// Preloads pooled instances of every form prefab, including a Form on this object, alongside
    /// the entity itself.
    /// </summary>
    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);
        var forms = GetFormPrefabs(true);
        for (int i = 0; i < forms.Count; i++) {
            forms[i].EnsurePreloaded(pool, instances);
        }
    }

    /// <summary>
    /// Default bounds come from the first form prefab, so GetBounds has a value before any form
    /// instance exists.
    /// </summary>
    protected override void InitializeBounds() {
        _defaultBounds = GetDefaultFormPrefab().GetBounds();
    }

    /// <summary>
    /// Caches managers, creates the history, hooks state changes and resets the faction before
    /// building forms, since forms get their entity reference during AddForm.
    /// </summary>
    protected override void Initialize() {
        base.Initialize();

        _targetManager = Managers.Target;
        _cameraManager = Managers.Camera;
        _effectsManager = Managers.Effects;
        _debuffManager = Managers.Debuff;
        _debugManager = Managers.Debug;
        _hazardManager = Managers.Hazard;
        _achievementsManager = Managers.Achievements;
        _history = new EntityHistory(this);

        _state.OnStateChanged += OnStateChanged;

        _currentFaction = GetOriginalFaction();

        InitializeForms();
    }

    /// <summary>
    /// A Form on this object is added first, so when present it takes index 0; instances from
    /// GetFormPrefabs(false) follow in list order. The base GetFormPrefabs adds nothing when
    /// includeSelf is false, so without an override the prefab loop is empty.
    /// </summary>
    private void InitializeForms() {
        // Default form on the actor
        Form defaultForm = GetComponent<Form>(false);
        if (defaultForm != null) {
            AddForm(defaultForm);
        }

        // Forms from prefabs
        var formPrefabs = GetFormPrefabs(false);
        for (int i = 0; i < formPrefabs.Count; i++) {
            AddFormFromPrefab(formPrefabs[i]);
        }
    }

    /// <summary>
    /// Runs when the instance is taken from the pool and clears the spawn flag, faction, physical
    /// state and debuffs. Debuffs are taken out of _damageAdjusters before their list is cleared,
    /// so adjusters registered on their own stay while no old debuff keeps adjusting damage.
    /// </summary>
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);
        _spawned = false;
        _currentFaction = GetOriginalFaction();
        _state.Reset();
        for (int i = 0; i < _debuffs.Count; i++) {
            _damageAdjusters.Remove(_debuffs[i]);
        }
        _debuffs.Clear();
    }

    /// <summary>
    /// Marks the entity spawned, shows it and registers it with the entity manager; Die and Remove
    /// undo the registration and the flag.
    /// </summary>
    public override void Spawn(SpawnCauseEnum cause) {
        _spawned = true;
        SetGameObjectActive(true);

        Managers.Entity.RegisterEntity(this);
    }

    /// <summary>
    /// Handles entities placed without going through Spawn: if the flag is still false at Start,
    /// the entity is spawned with a debug cause.
    /// </summary>
    protected new void Start() {
        // Forced initialization (doesn't use the Spawn method)
        if (!_spawned) {
            Log.Err(name + " Start called before spawning. Forcing spawn.");
            Spawn(SpawnCauseEnum.Player_DebugPreinitialized);
        }
    }

    /// <summary>
    /// Targetable entities join the target manager while enabled; colorizations are dropped and
    /// rebuilt from the current debuffs.
    /// </summary>
    protected void OnEnable() {
        if (isTargetable) {
            _targetManager.Register(this);
        }
        _colorizations.Clear();
        UpdateColorization();
    }

    protected void OnDisable() {
        if (isTargetable) {
            _targetManager.Unregister(this);
        }
    }

    protected virtual void Update() {
        // Catches health reaching zero outside the damage path. Dying is set first so the next
        // frame does not repeat this, and the active animation ends before Die receives a zero
        // explosion damage result.
        if (GetHealth() <= 0 && !_state.IsState(PhysicalStateEnum.Dying)) {
            // Not dying yet, but at 0 health, start dying
            Log.Err(name + " at 0 health but not dying: forcing death.");
            SetState(PhysicalStateEnum.Dying, true);
            GetActiveForm().EndAnimation();
            Die(new DamageResult(new ActualDamage(0, AttackRangeType.Explosion), null, this, Vector2.zero, true));
        }

        // Update timers
        if (_hitStunUntil > 0 && _hitStunUntil < Time.time) {
            // Hit stun expires here once its end time passes; disabling the state makes
            // OnStateChanged reset the timer to -1, so this fires only once.
            SetState(PhysicalStateEnum.HitStun, false);
        }

        // Records a snapshot each frame, which GetOldCenter reads back.
        _history.Update();
    }

    /// <summary>
    /// Ignores a form that is already present. Otherwise its index is the list count before adding,
    /// e.g. with two forms the third gets index 2.
    /// </summary>
    protected void AddForm(Form form) {
        if (_forms.Contains(form)) {
            return;
        }
        int formIndex = _forms.Count;
        form.SetEntity(this);
        form.SetFormIndex(formIndex);
        _forms.Add(form);
    }

    protected void AddFormFromPrefab(Form formPrefab) {
        // The instance is parented to this transform, then hidden and reset, since only the active
        // form is meant to be shown.
        Form form = _pool.PopFromPool(formPrefab, transform, false, false);
        AddForm(form);
        form.SetGameObjectActive(false);
        form.EnsureReset();
    }

    protected Form GetDefaultFormPrefab() {
        // Needs at least one entry; an empty list throws on the index.
        return GetFormPrefabs(true)[0];
    }

    public int GetFormsCount() {
        // Before forms are instantiated, the count comes from the prefab list.
        return _forms.Count > 0 ? _forms.Count : GetFormPrefabs(true).Count;
    }

    public int GetActiveFormIndex() {
        return _activeFormIndex;
    }

    public void SetActiveFormIndex(int formIndex) {
        // Sets the index with no transition, event or cooldown; ShapeshiftImmediate is the path
        // that also switches the forms.
        _activeFormIndex = formIndex;
    }

    public virtual Form GetActiveForm() {
        EnsureInitialized();
        return _forms.Count > _activeFormIndex ? _forms[_activeFormIndex] : null;
    }

    public void ForEachForm(FormDelegate action) {
        for (int i = 0; i < _forms.Count; i++) {
            action.Invoke(_forms[i]);
        }
    }

    /// <summary>
    /// A forced check skips the cooldown but still asks the active form, which receives the same
    /// flag.
    /// </summary>
    public virtual bool CanShapeshift(bool forced = false) {
        bool can = true;
        if (!forced) {
            can = can && Time.time > _shapeshiftCooldownUntil;
        }
        can = can && GetActiveForm().CanShapeshift(forced);
        return can;
    }

    public virtual FactionEnum GetFaction() {
        EnsureInitialized();
        return _currentFaction;
    }

    public virtual AttackTokenType GetAttackTokenType() {
        return DamageUtils.GetAttackTokenType(this);
    }

    /// <summary>
    /// Acts only on a real change; the entity leaves the target manager before the faction is
    /// switched and rejoins afterwards.
    /// </summary>
    public void SetFaction(FactionEnum faction) {
        if (faction != _currentFaction) {
            _targetManager.Unregister(this);
            _currentFaction = faction;
            _targetManager.Register(this);
        }
    }

    /// <summary>
    /// A master imposes its own faction; clearing the master restores the original faction.
    /// </summary>
    public virtual void SetMaster(IEntity master) {
        _master = master;
        if (_master != null) {
            SetFaction(_master.GetFaction());
        } else {
            SetFaction(GetOriginalFaction());
        }
    }

    /// <summary>
    /// Scans the debuffs from the debuff manager and stops at the first one that locks the
    /// category; a null list means nothing is locked.
    /// </summary>
    private bool IsLocked(ActionCategory action) {
        bool lockedAction = false;
        var debuffs = GetDebuffs();
        if (debuffs != null) {
            for (int i = 0; i < debuffs.Count && !lockedAction; i++) {
                lockedAction = debuffs[i].IsLocked(action);
            }
        }
        return lockedAction;
    }
    protected virtual void OnLockedActionAttempted(ActionCategory action) {}

    /// <summary>
    /// Adds the offset to the active index and passes the sum through Loop with the form count,
    /// e.g. active 0 and offset 1 give 1 before Loop.
    /// </summary>
    public int GetNextFormIndex(int offset = 1) {
        return (_activeFormIndex + offset).Loop(_forms.Count);
    }

    public void ShapeshiftNext(bool voluntary = true) {
        StartCoroutine(ShapeshiftCoroutine(GetNextFormIndex(), voluntary, true));
    }

    /// <summary>
    /// Voluntary shapeshifts are checked against debuff locks and refused through
    /// OnLockedActionAttempted. The switch itself runs as the callback of the active form's cancel
    /// coroutine, so it waits until the current action is cancelled.
    /// </summary>
    public virtual IEnumerator ShapeshiftCoroutine(int newFormIndex, bool voluntary = true, bool animate = true) {
        if (voluntary && IsLocked(ActionCategory.Shapeshift)) {
            OnLockedActionAttempted(ActionCategory.Shapeshift);
            yield break;
        }
        yield return GetActiveForm().CancelIntoNewActionCoroutine(() => {
            ShapeshiftImmediate(newFormIndex, animate);
        });
    }

    /// <summary>
    /// Order matters: the old form is exited before the index changes, then the new form is entered
    /// with a reference to the old one. The cooldown starts after the switch, e.g.
    /// shapeshiftCooldown 2 at time 10 blocks until 12.
    /// </summary>
    private void ShapeshiftImmediate(int newFormIndex, bool animate) {
        var previousForm = GetActiveForm();
        previousForm.ShapeshiftOutOf();
        _activeFormIndex = newFormIndex;
        GetActiveForm().ShapeshiftFrom(previousForm, animate);

        // Colorizations are reapplied so the newly active form shows the current tints.
        UpdateColorization();

        if (onShapeshift != null) {
            onShapeshift();
        }
        _shapeshiftCooldownUntil = Time.time + shapeshiftCooldown;
    }

    public IEnumerator CancelShapeshiftCoroutine() {
        // Shapeshift back to the same form
        bool shouldGoBack = GetActiveForm().GetAnimationNormalizedTime() < 0.5f;
        // Before half of the active form's animation has played, offset -1 targets the index one
        // below the active form; from halfway on, offset 0 keeps the active form. Either way the
        // call is non-voluntary and unanimated, so debuff locks cannot block it.
        int newFormIndex = GetNextFormIndex(shouldGoBack ? -1 : 0);
        yield return ShapeshiftCoroutine(newFormIndex, false, false);
    }

    public void SetVisible(bool visible) {
        GetActiveForm().SetVisible(visible);
    }

    public override Vector2 GetPosition() {
        return GetActiveForm().GetPosition();
    }

    public override void SetPosition(Vector2 position) {
        GetActiveForm().SetPosition(position);
    }

    public override Vector2 GetCenter() {
        return GetActiveForm().GetCenter();
    }

    public override void SetCenter(Vector2 center) {
        GetActiveForm().SetCenter(center);
    }

    /// <summary>
    /// The base version returns only a Form on this object, and only when includeSelf is set;
    /// overrides supply more prefabs, which both InitializeForms and Preload read.
    /// </summary>
    public virtual List<Form> GetFormPrefabs(bool includeSelf) {
        var prefabList = new List<Form>();
        if (includeSelf) {
            Form defaultForm = GetComponent<Form>(false);
            if (defaultForm != null) {
                prefabList.Add(defaultForm);
            }
        }
        return prefabList;
    }

    /// <summary>
    /// Before initialization, or when there is no active form, the default bounds from the prefab
    /// are returned.
    /// </summary>
    public override Bounds GetBounds() {
        EnsureBoundsInitialized();
        Bounds bounds = _defaultBounds;
        if (IsInitialized()) {
            Form form = GetActiveForm();
            if (form != null) {
                bounds = form.GetBounds();
            }
        }
        return bounds;
    }

    public void SetVelocity(Vector2 velocity, HitStopInteractionEnum onHitStop = HitStopInteractionEnum.ApplyAfterHitStop) {
        GetActiveForm().SetVelocity(velocity, onHitStop);
    }

    public Vector2 GetVelocity() {
        return GetActiveForm().GetVelocity();
    }

    public float GetSubmersion() {
        return GetActiveForm().GetSubmersion();
    }

    public bool IsOnScreen() {
        return GetActiveForm().IsOnScreen();
    }

    public bool IsUnderground() {
        return GetActiveForm().IsUnderground();
    }

    /// <summary>
    /// Destruction is judged by health alone.
    /// </summary>
    public override bool IsDestroyed() {
        return GetHealth() <= 0;
    }

    /// <summary>
    /// Health never drops below zero: health 3 and damage 5 give 0.
    /// </summary>
    public virtual void ReduceHealth(int damage, IDamageSource source) {
        SetHealth(Mathf.Max(0, GetHealth() - damage));
    }
    /// <summary>
    /// Healing is capped at max health: 8 of 10 plus 5 gives 10.
    /// </summary>
    public virtual void RestoreHealth(int healing) {
        SetHealth(Mathf.Min(GetMaxHealth(), GetHealth() + healing));
    }

    public float GetAttackStrength(int damage, VulnerabilityType type) {
        return GetActiveForm().GetAttackStrength(damage, type);
    }

    /// <summary>
    /// Requires the targetable flag, an active hierarchy, positive health, neither Vanished nor
    /// Grabbed and, unless checkBounds is false, a center inside the camera bounds.
    /// </summary>
    public bool IsTargetable(bool checkBounds = true) {
        bool targetable = isTargetable;
        targetable = targetable && gameObject.activeInHierarchy;
        targetable = targetable && GetHealth() > 0;
        targetable = targetable && !IsState(PhysicalStateEnum.Vanished);
        targetable = targetable && !IsState(PhysicalStateEnum.Grabbed);
        if (checkBounds) {
            targetable = targetable && _cameraManager.GetCameraBounds().Contains(GetCenter());
        }
        return targetable;
    }
    public bool IsStealth() {
        return GetActiveForm().IsStealth();
    }
    public virtual bool IsObjective() {
        return false;
    }

    public bool IsMindControlled() {
        return IsState(PhysicalStateEnum.MindControlled);
    }

    /// <summary>
    /// The master is set along with the state; passing null restores the original faction through
    /// SetMaster.
    /// </summary>
    public virtual void SetMindControlled(bool mindControlled, IEntity master = null) {
        SetState(PhysicalStateEnum.MindControlled, mindControlled);
        SetMaster(master);
    }

    public IEntity GetMaster() {
        return _master;
    }

    /// <summary>
    /// A NoDamage result is logged but still processed. Numbers pop at the active form's center,
    /// adjusters are notified before the reaction coroutine starts, and the achievements report
    /// comes last.
    /// </summary>
    public virtual void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true) {
        if (result.effect == DamageEffectEnum.NoDamage) {
            Log.Err("OnIncomingDamage called with result effect 'No Damage'");
        }

        // Show damage numbers
        if (popNumbers) {
            _effectsManager.PopDamageNumber(result.uncappedDamageAmount, GetActiveForm().GetCenter(), GetDamageNumbersColor());
        }

        // Notify all damage adjusters of what happened
        for (int i = 0; i < _damageAdjusters.Count; i++) {
            _damageAdjusters[i].OnIncomingDamage(result, source, react);
        }

        // React to the damage
        StartCoroutine(IncomingDamageCoroutine(result, react));

        // Report the damage to the achievements manager
        _achievementsManager.OnEntityDamaged(this, result);
    }

    protected virtual Color GetDamageNumbersColor() {
        return Colors.White;
    }

    /// <summary>
    /// Reaction order: cancel an ongoing shapeshift or end the animation, apply hit stun, wait for
    /// the form's hit reaction, apply knockback, then die.
    /// </summary>
    protected virtual IEnumerator IncomingDamageCoroutine(DamageResult damageResult, bool react) {
        // With react false and no destruction, only the knockback step remains, and it is zero, so
        // nothing visible happens.
        if (!react) {
            // Remove knockback and hit stun effects, damage was reported but not visible
            damageResult.knockbackVelocity = Vector2.zero;
            damageResult.hitstunDuration = 0f;
        }

        // Dying is set before any waiting, so Update does not force a second death while the
        // reaction runs.
        var die = damageResult.effect == DamageEffectEnum.Destroyed;
        if (die) {
            SetState(PhysicalStateEnum.Dying, true);
        }

        if (die || react) {
            // Hit reaction
            if (IsState(PhysicalStateEnum.Shapeshifting)) {
                // Attack interrupted shapeshifting
                yield return CancelShapeshiftCoroutine();
            } else if (die || damageResult.hitstunDuration > 0f) {
                // Attack interrupted attack and cancels projectiles
                GetActiveForm().EndAnimation();
            }

            // Hit stun
            float hitStunDuration = damageResult.hitstunDuration;
            // Defender hit stop adds a fixed constant, so a hit with zero hit stun still stuns
            // when the flag is set.
            if (damageResult.defenderHitStop) {
                hitStunDuration += TimeConstants.DefenderHitStop_Actor;
            }
            if (hitStunDuration > 0f) {
                SetHitStun(hitStunDuration);
            }

            // React
            yield return GetActiveForm().HitReactionCoroutine(damageResult);
        }

        // Apply knockback
        if (damageResult.knockbackVelocity != Vector2.zero) {
            // Knockback is applied only after the hit reaction has finished.
            GetActiveForm().SetKnockbackVelocity(damageResult.knockbackVelocity);
        }

        // Finally, die if it is the case
        if (die) {
            Die(damageResult);
        }
    }

    /// <summary>
    /// Debuffs are removed and the entity is unregistered before the death animation starts.
    /// </summary>
    protected virtual void Die(DamageResult result) {
        // Destroy all attached debuffs
        RemoveAllDebuffs();

        Managers.Entity.UnregisterEntity(this);

        StartCoroutine(DeathCoroutine(result));
    }

    /// <summary>
    /// PostDeath runs only after the active form's death coroutine completes.
    /// </summary>
    public virtual IEnumerator DeathCoroutine(DamageResult damageResult) {
        yield return GetActiveForm().DeathCoroutine(damageResult);
        PostDeath();
    }

    /// <summary>
    /// Subclasses can replace this final removal, as CalsatiaPlayerEntity does for pilot ejection.
    /// </summary>
    protected virtual void PostDeath() {
        Remove(RemoveReasonEnum.Destroyed);
    }

    /// <summary>
    /// The end time only grows: at time 10 with hit stun until 11.5, a duration of 0.5 leaves 11.5.
    /// </summary>
    public void SetHitStun(float duration) {
        SetState(PhysicalStateEnum.HitStun, true);
        _hitStunUntil = Mathf.Max(_hitStunUntil, Time.time + duration);
    }

    public void SetState(PhysicalStateEnum state, bool enable) {
        _state.SetState(state, enable);
    }

    public EntityHistory GetHistory() {
        return _history;
    }

    private void OnStateChanged(PhysicalStateEnum state, bool enable) {
        switch (state) {
            case PhysicalStateEnum.HitStun:
                // Clearing hit stun by any path resets the timer, so Update stops checking it.
                if (!enable) {
                    _hitStunUntil = -1f;
                }
                break;
            // Entering Frozen, Petrified or Thrown ends the animation and releases edge and
            // surface clinging; physics is recalculated on both entry and exit.
            case PhysicalStateEnum.Frozen:
            case PhysicalStateEnum.Petrified:
            case PhysicalStateEnum.Thrown:
                // Object being frozen, petrified or thrown ends the current animation
                if (enable) {
                    GetActiveForm().EndAnimation();
                    GetActiveForm().SetState(PhysicalStateEnum.ClungToEdge, false);
                    GetActiveForm().SetState(PhysicalStateEnum.ClungToSurface, false);
                }
                GetActiveForm().RecalculatePhysics();
                break;
            // The active form stays hidden for the whole rewind and is shown again when the rewind
            // ends.
            case PhysicalStateEnum.Rewinding:
                if (enable) {
                    GetActiveForm().EndAnimation();
                }
                GetActiveForm().RecalculatePhysics();
                GetActiveForm().SetGameObjectActive(!enable);
                break;
            // Grabbed and Vanished stop movement and animation on entry only; leaving either state
            // needs no undo here.
            case PhysicalStateEnum.Grabbed:
            case PhysicalStateEnum.Vanished:
                if (enable) {
                    SetVelocity(Vector2.zero);
                    GetActiveForm().EndAnimation();
                    GetActiveForm().RecalculatePhysics();
                }
                break;
        }
    }

    public PhysicalState GetState() {
        return _state;
    }

    public bool IsState(PhysicalStateEnum state) {
        return GetState().IsState(state);
    }

    public bool IsClung() {
        return GetState().IsClung();
    }

    /// <summary>
    /// Each adjuster may change the damage object in place, in insertion order.
    /// </summary>
    public virtual void AdjustIncomingDamage(ActualDamage damage, IDamageSource source, bool directly) {
        for (int i = 0; i < _damageAdjusters.Count; i++) {
            _damageAdjusters[i].AdjustIncomingDamage(damage, source, directly);
        }
    }

    /// <summary>
    /// The entity's adjusters run first, then the active form adjusts last.
    /// </summary>
    public virtual void AdjustOutgoingDamage(ActualDamage damage, IDamageable target) {
        for (int i = 0; i < _damageAdjusters.Count; i++) {
            _damageAdjusters[i].AdjustOutgoingDamage(damage, target);
        }
        GetActiveForm().AdjustOutgoingDamage(damage, target);
    }

    //! Colorization
    public virtual void UpdateColorization() {
        UpdateDebuffTint();
    }

    /// <summary>
    /// Finds the entry for this source and overwrites it, or appends a new one, so a source never
    /// has two entries; changes are pushed to the active form at once.
    /// </summary>
    public Colorization SetColorization(ColorizeSourceEnum source, ColorizeType type, Color color, float strength) {
        Colorization colorization = null;
        for (int i = 0; i < _colorizations.Count && colorization == null; i++) {
            if (_colorizations[i].source == source) {
                colorization = _colorizations[i];
            }
        }
        if (colorization == null) {
            colorization = new Colorization();
            colorization.source = source;
            _colorizations.Add(colorization);
        }
        colorization.type = type;
        colorization.color = color;
        colorization.strength = strength;
        ApplyColorizations();
        return colorization;
    }
    /// <summary>
    /// Backward iteration keeps indexes valid while removing; the active form is not updated here,
    /// and UpdateDebuffTint applies afterwards.
    /// </summary>
    public void RemoveColorization(ColorizeSourceEnum source) {
        for (int i = _colorizations.Count - 1; i >= 0; i--) {
            if (_colorizations[i].source.Equals(source)) {
                _colorizations.RemoveAt(i);
            }
        }
    }

    public void ApplyColorizations() {
        GetActiveForm().ApplyColorizations(_colorizations);
    }

    public void UpdateDebuffTint() {
        // Find debuff to show
        BaseDebuff debuffToShow = null;
        // Starting at int.MinValue lets any priority win the first comparison.
        var maxTintPriority = int.MinValue;
        for (int i = 0; i < _debuffs.Count; i++) {
            var tintPriority = _debuffs[i].tintPriority;
            // Find active debuff with the greatest priority... if equal, first one added
            if (tintPriority > maxTintPriority && _debuffs[i].GetColorizationStrength() > 0f) {
                maxTintPriority = tintPriority;
                debuffToShow = _debuffs[i];
            }
        }

        // Debuff tinting
        if (debuffToShow != null) {
            SetColorization(ColorizeSourceEnum.Debuff, debuffToShow.GetColorizationType(), debuffToShow.GetColorizationColor(), debuffToShow.GetColorizationStrength());
        } else {
            RemoveColorization(ColorizeSourceEnum.Debuff);
        }

        ApplyColorizations();
    }

    /// <summary>
    /// Each debuff is listed both as a debuff and as a damage adjuster, is drawn relative to the
    /// active form's sprite renderer, and triggers a tint recompute.
    /// </summary>
    public void AttachDebuff(BaseDebuff debuff) {
        _debuffs.Add(debuff);
        _damageAdjusters.Add(debuff);
        debuff.SetZReference(GetActiveForm().GetSpriteRenderer());
        UpdateDebuffTint();
    }

    public void DetachDebuff(BaseDebuff debuff) {
        _debuffs.Remove(debuff);
        _damageAdjusters.Remove(debuff);
        UpdateDebuffTint();
    }

    /// <summary>
    /// Uses the debuff manager's list and iterates from the end, which keeps indexes valid if
    /// removing a debuff takes it out of that list.
    /// </summary>
    public void RemoveAllDebuffs() {
        var debuffs = GetDebuffs();
        if (debuffs != null) {
            for (int i = debuffs.Count - 1; i >= 0; i--) {
                debuffs[i].Remove(RemoveReasonEnum.Destroyed);
            }
        }
    }

    public BaseDebuff GetDebuff(DebuffType debuffType) {
        return _debuffManager.GetDebuff(this, debuffType);
    }

    public List<BaseDebuff> GetDebuffs() {
        return _debuffManager.GetDebuffs(this);
    }

    /// <summary>
    /// The horizontal bound is the larger of the current speed and the recoil: with velocity.x 3
    /// and recoil 4, the sum 7 goes to Cap with bounds -4 and 4.
    /// </summary>
    public void ApplyRecoil(Vector2 baseRecoil, Vector2 direction) {
        Vector2 velocity = GetVelocity();
        float flippedRecoilX = baseRecoil.x * direction.x;
        flippedRecoilX = flippedRecoilX.FlipIfNeeded(IsFacingRight());
        float maxX = Mathf.Max(Mathf.Abs(velocity.x), Mathf.Abs(flippedRecoilX));
        velocity.x = (velocity.x + flippedRecoilX).Cap(-maxX, maxX);
        // Vertical recoil applies only in the air to forms that cannot move vertically. It is
        // scaled down by submersion and can only raise velocity: base 2 at submersion 0.5 gives 1,
        // so an upward speed of 3 is kept.
        if (!GetActiveForm().IsGrounded() && !GetActiveForm().CanMoveVertically()) {
            float recoilY = baseRecoil.y;
            recoilY *= (1f - GetActiveForm().GetSubmersion());
            velocity.y = Mathf.Max(velocity.y, recoilY);
        }
        SetVelocity(velocity);
    }

    public virtual bool TrySpendAmmo(int ammoType, bool freeShot = false) {
        return true;
    }

    public virtual bool IsDirectlyDamageable() {
        return true;
    }
    /// <summary>
    /// Intro, Rewinding and Shielded grant invulnerability regardless of the timer.
    /// </summary>
    public virtual bool IsInvulnerable() {
        return IsState(PhysicalStateEnum.Intro)
            || IsState(PhysicalStateEnum.Rewinding)
            || IsState(PhysicalStateEnum.Shielded)
            || Time.time < _invulnerableUntil;
    }

    public void StartInvulnerability(TimeConstants.InvulTimes invulTimes) {
        StartInvulnerability(invulTimes.unblinking, invulTimes.blinking);
    }

    /// <summary>
    /// Only extends the timer: at time 5 with invulnerability until 8, a call with 1 and 1 ends at
    /// 7 and changes nothing, not even the blink. When it does extend, any running blink stops
    /// before the new one starts.
    /// </summary>
    public void StartInvulnerability(float unblinkingTime, float blinkingTime = 0f) {
        float invulnerableEnd = Time.time + unblinkingTime + blinkingTime;
        if (invulnerableEnd > _invulnerableUntil) {
            _invulnerableUntil = invulnerableEnd;
            CancelBlinkCoroutine();
            _blinkCoroutine = StartCoroutine(BlinkCoroutine(unblinkingTime, blinkingTime));
        }
    }

    /// <summary>
    /// Two debug flags change the display: one tints the form while this runs, the other replaces
    /// blinking with a plain wait of the same total length.
    /// </summary>
    private IEnumerator BlinkCoroutine(float unblinkingTime, float blinkingTime) {
        bool tint = _debugManager.GetFlag(DebugFlagEnum.TintPlayersWhenInvulnerable);
        bool noBlinking = _debugManager.GetFlag(DebugFlagEnum.DisableBlinking);
        if (tint) {
            GetActiveForm().SetOverlayColor(Colors.LightGreen);
        }
        if (noBlinking) {
            yield return new WaitForSeconds(unblinkingTime + blinkingTime);
        } else {
            yield return new WaitForSeconds(unblinkingTime);
            yield return SpriteUtils.BlinkCoroutine(this, blinkingTime);
        }
        if (tint) {
            GetActiveForm().SetOverlayColor(Colors.White, 0f);
        }
    }

    /// <summary>
    /// Stopping mid-blink could leave the entity hidden, so visibility is forced back on.
    /// </summary>
    private void CancelBlinkCoroutine() {
        if (_blinkCoroutine != null) {
            StopCoroutine(_blinkCoroutine);
            _blinkCoroutine = null;
            SetVisible(true);
        }
    }

    public virtual bool IsBoss() {
        return false;
    }

    public virtual VulnerabilityStrength GetVulnerability(VulnerabilityType type) {
        return GetActiveForm().GetVulnerability(type);
    }

    public virtual bool IsFriendlyFireEnabled() {
        return false;
    }

    public virtual TargetTypeEnum GetTargetType() {
        return TargetTypeEnum.Actor;
    }

    public virtual int GetValue() {
        return 0;
    }    

    //! Methods of IDamageSource
    public virtual void OnOutgoingDamage(DamageResult result, IDamageable target) {
        GetActiveForm().OnOutgoingDamage(result, target);
    }

    public IDamageSource GetDamageSource() {
        return this;
    }

    public void OnStartShooting() {
        GetActiveForm().OnStartShooting();
    }

    /// <summary>
    /// Checks run in order: stopped time, inactive object, then the physical state's verdict.
    /// </summary>
    public virtual CanAttackEnum CanAttack() {
        CanAttackEnum canAttack = CanAttackEnum.Enabled;
        if (TimeUtils.IsTimeStopped()) {
            canAttack = CanAttackEnum.Disabled_TimeStopped;
        } else if (!gameObject.activeSelf) {
            canAttack = CanAttackEnum.Disabled_ObjectDisabled;
        } else {
            canAttack = GetState().CanAttack();
        }
        return canAttack;
    }

    /// <summary>
    /// The active form is hidden before the base removal, listeners are told the reason, then the
    /// spawn flag is cleared.
    /// </summary>
    public override void Remove(RemoveReasonEnum reason) {
        GetActiveForm().SetGameObjectActive(false);
        base.Remove(reason);
        if (onRemove != null) {
            onRemove(this, reason);
        }
        _spawned = false;
    }

    public virtual void SetThrown(bool thrown, IDamageSource thrownBy, Vector2 velocity = default, bool preventRegrab = false) {
        GetActiveForm().SetThrown(thrown, thrownBy, velocity, preventRegrab);
    }

    public virtual IDamageSource GetParentDamageSource(bool traverseSubEntities = false) {
        return null;
    }

    //! Methods of IAttachable
    public override bool IsFacingRight() {
        return GetActiveForm().IsFacingRight();
    }

    public override bool IsActive() {
        return GetActiveForm().IsActive();
    }

    public bool IsMobile() {
        return GetActiveForm().IsMobile();
    }

    public Vector2 GetSpawnOffset() {
        EnsureInitialized();
        return GetActiveForm().GetSpawnOffset();
    }

    public override bool SetFacingRight(bool facingRight, bool immediate = false) {
        return GetActiveForm().SetFacingRight(facingRight, immediate);
    }

    public override AttachableEnum GetAttachableType() {
        return GetActiveForm().GetAttachableType();
    }

    public override Vector2 GetAttachedOffset(AttachableBullet projectile) {
        return GetActiveForm().GetAttachedOffset(projectile);
    }

    public override bool IsMoving() {
        return GetActiveForm().IsMoving();
    }

    /// <summary>
    /// Vanishing moves the entity to a random point inside far-away bounds; Reappear clears the
    /// state and places it at the given position.
    /// </summary>
    public void Disappear() {
        SetState(PhysicalStateEnum.Vanished, true);
        SetPosition(RandomUtils.RandomPosition(SpaceConstants.VeryFarAwayBounds));
    }
    public void Reappear(Vector2 position) {
        SetState(PhysicalStateEnum.Vanished, false);
        SetPosition(position);
    }

    /// <summary>
    /// Each saw step x blends the color and outline width between their limits and rounds the
    /// width: widths 1 and 3 at x 0.5 give 2.
    /// </summary>
    protected IEnumerator AuraCoroutine(Color minColor, Color maxColor, int minWidth, int maxWidth, float auraPeriod) {
        yield return TimeUtils.SawCoroutine(x => {
            Color aura = Color.Lerp(minColor, maxColor, x);
            int auraWidth = Mathf.RoundToInt(Mathf.Lerp(minWidth, maxWidth, x));
            GetActiveForm().SetOutline(aura, auraWidth);
        }, auraPeriod, false, 0.1f);
    }

    //! Methods called from debuffs
    public void RegisterDamageAdjuster(IDamageAdjuster adjuster) {
        // Lets adjusters other than attached debuffs join the same list; OnPop keeps them.
        _damageAdjusters.Add(adjuster);
    }

    public void UnregisterDamageAdjuster(IDamageAdjuster adjuster) {
        _damageAdjusters.Remove(adjuster);
    }

    //! Positions for various positioning purpose
    public override Vector2 GetOldCenter(float delay) {
        EntitySnapshot snapshot = null;
        // A positive delay reads a history snapshot; with no delay or no snapshot, the base result
        // is used.
        if (delay > 0f) {
            snapshot = _history.GetSnapshot(delay);
        }
        if (snapshot == null) {
            return base.GetOldCenter(delay);
        }
        return snapshot.center;
    }

    public virtual void InstantKill() {
        // Timed invulnerability and any blink are cleared before the kill is applied.
        _invulnerableUntil = -1f;
        CancelBlinkCoroutine();
        DamageUtils.InstantKill(this);
    }

    public virtual EntityEnum GetEntityType() {
        return EntityEnum.Unknown;
    }

    public virtual bool IsSubEntity() {
        return false;
    }

    public virtual bool IsElite() {
        return false;
    }
}
