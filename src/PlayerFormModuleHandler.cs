/*
 * Builds one player form's modules from the module manager's saved state, then routes
 * module-related work for that form. CreateModules pops a pooled instance for each non-empty slot
 * and puts every module, passive or active, into one list. AdjustValue passes a number through
 * each module in that list, in order. Active modules are bound to input buttons by slot and polled
 * each physics update until one executes. Animate records which module started an animation, so
 * relayed animation events and state changes reach that module until the animation stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerFormModuleHandler : BasePlayerFormComponent, IActorControlComponent
{
    /// <summary>
    /// Active slot i is bound to entry i, so the active slot count in the saved state must not
    /// exceed this array's two entries.
    /// </summary>
    private static readonly InputActionEnum[] ActiveModuleButtons =
    {
        InputActionEnum.Module1,
        InputActionEnum.Module2
    };
    
    [ArrayElementTitle("type", "direction")]
    public ModuleAnimation[] groundAnimations;
    [ArrayElementTitle("type", "direction")]
    public ModuleAnimation[] airAnimations;

    private PoolManager _pool;
    private ModuleManager _moduleManager;
    private ActorAnimationController _animationController;
    private ModuleAnchor[] _anchors;
    /// <summary>
    /// Holds passive modules first, then active ones, in slot order. AdjustValue and AdjustDamage
    /// walk it in that order.
    /// </summary>
    private List<BaseModule> _modules = new List<BaseModule>();
    private List<ActiveModule> _activeModules = new List<ActiveModule>();
    private List<PassiveModule> _passiveModules = new List<PassiveModule>();

    /// <summary>
    /// Module whose animation is playing. Animate sets it, and it is cleared when the animation
    /// state reports stopped.
    /// </summary>
    private ActiveModule _currentModule;
    /// <summary>
    /// Computed once in CreateModules by passing 0 through every module. It scales resonant damage
    /// into structure damage in AdjustDamage.
    /// </summary>
    private float _resonance;
    /// <summary>
    /// Keeps the drone achievement check to a single run per component, on whichever comes first of
    /// spawn or shapeshift.
    /// </summary>
    private bool _achievementsChecked;

    protected override void Initialize()
    {
        base.Initialize();

        _pool = Managers.Pool;
        _moduleManager = Managers.Module;
        // These subscriptions send animation events and state changes to the current module, and
        // run the achievement check on spawn or shapeshift.
        _form.GetComponent<AnimationEventRelay>().onAnimationEvent += OnAnimationEvent;
        _animationController = GetComponent<ActorAnimationController>();
        _animationController.stateChanged += AnimationStateChanged;
        _anchors = GetComponentsInChildren<ModuleAnchor>(true);
        _form.onSpawn += OnActorSpawn;
        _form.onActorEvent += OnActorEvent;

        CreateModules();
    }

    public void CreateModules()
    {
        // Clearing the old modules first lets CreateModules be called again to rebuild from the
        // current saved state without keeping stale instances.
        RemoveAllModules();
        PlayerState playerState = _entity.GetPlayerState();
        int playerSlot = playerState.playerSlot;
        int formIndex = _form.GetFormIndex();
        ModulesState state = _moduleManager.GetPlayerModules(playerSlot, formIndex);
        for (int i = 0; i < state.passiveModules.Length; i++)
        {
            // The slot index becomes the module's index, and empty slots are skipped. Indices
            // therefore follow slots, not list positions.
            CreateAndAddPassiveModule(state.passiveModules[i], i);
        }
        for (int i = 0; i < state.activeModules.Length; i++)
        {
            CreateAndAddActiveModule(state.activeModules[i], ActiveModuleButtons[i], i);
        }
        // Resonance starts at 0 and each module may change it in turn. For example, one module
        // adding 0.5 leaves resonance at 0.5.
        _resonance = AdjustValue(ModulableValueType.Resonance, 0f);
    }

    private void CreateAndAddActiveModule(ModuleSlot moduleSlot, InputActionEnum button, int moduleIndex)
    {
        // Empty slots create nothing and take no list position.
        if (!moduleSlot.GetModule().IsEmpty())
        {
            ActiveModule module = (ActiveModule) _moduleManager.GetActiveModulePrefab(moduleSlot.GetModule())
                .PopFromPool(_pool, transform, _form);
            module.SetSlot(moduleSlot);
            module.SetPlayerForm(this, _form, moduleIndex);
            module.SetButton(button);
            _modules.Add(module);
            _activeModules.Add(module);
            module.RefreshCooldown();
        }
    }

    private void CreateAndAddPassiveModule(ModuleSlot moduleSlot, int moduleIndex)
    {
        if (!moduleSlot.GetModule().IsEmpty())
        {
            PassiveModule original = _moduleManager.GetPassiveModulePrefab(moduleSlot.GetModule());
            PassiveModule module = _pool.PopFromPool(original, transform);
            module.SetSlot(moduleSlot);
            module.SetPlayerForm(this, _form, moduleIndex, true);
            _modules.Add(module);
            _passiveModules.Add(module);
        }
    }

    private void RemoveAllModules()
    {
        for (int i = 0; i < _modules.Count; i++)
        {
            // Every module is told it is being removed for reinitialization before the three lists
            // are emptied.
            _modules[i].Remove(RemoveReasonEnum.Reinitialization);
        }
        _modules.Clear();
        _activeModules.Clear();
        _passiveModules.Clear();
    }

    public int GetPriority()
    {
        return GameConstants.ModulesPriority;
    }

    public bool DoPhysicsUpdate()
    {
        bool executed = false;
        // The iterator calls DoUpdate on module i and then advances, and the condition stops once
        // a call returns true. At most one active module executes per update, and earlier slots
        // win. If module 0 returns false and module 1 returns true, module 2 is not updated.
        for (int i = 0; i < _activeModules.Count && !executed; executed = _activeModules[i].DoUpdate(), i++) {}
        return executed;
    }
    
    public void AdvanceCooldowns(float time)
    {
        for (int i = 0; i < _activeModules.Count; i++)
        {
            _activeModules[i].AdvanceCooldown(time);
        }
    }

    public void ResetCooldowns()
    {
        for (int i = 0; i < _activeModules.Count; i++)
        {
            _activeModules[i].ResetCooldown();
        }
    }

    public void Animate(ActiveModule module, ModuleAnimType animationType, float duration, Direction direction = Direction.Forward)
    {
        // The module is recorded before the clip is chosen, so any events the clip raises are
        // routed to it.
        _currentModule = module;
        
        AnimationClip animation = null;
        // Airborne forms try the air set first. A missing air clip falls back to the ground set.
        if (!_form.IsGrounded())
        {
            animation = GetAnimation(airAnimations, animationType, direction);
        }
        if (animation == null)
        {
            animation = GetAnimation(groundAnimations, animationType, direction);
        }
        // Playback speed is clip length divided by the requested duration. A 0.6 s clip with
        // duration 0.3 plays at speed 2. The clip's length is read here, so the ground set needs a
        // match, or a neutral one, for each type animated.
        _animationController.AnimateAction(ActionCategory.Module, animation, animation.length / duration);
    }

    public AnimationClip GetAnimation(ModuleAnimation[] animations, ModuleAnimType type, Direction direction)
    {
        AnimationClip animation = null;
        // The first entry matching both type and direction wins.
        for (int i = 0; i < animations.Length && animation == null; i++)
        {
            if (animations[i].type == type && animations[i].direction == direction)
            {
                animation = animations[i].animation;
            }
        }
        // Falls back to the Neutral direction once. The Neutral call cannot recurse again, and the
        // result is null if that also has no match.
        if (animation == null && direction != Direction.Neutral)
        {
            animation = GetAnimation(animations, type, Direction.Neutral);
        }
        return animation;
    }

    public ModuleAnchor GetAnchor(ModuleAnchorType type)
    {
        // Returns the first anchor of the type, or null. Inactive children are included because
        // the anchors were gathered with includeInactive true.
        ModuleAnchor anchor = null;
        for (int i = 0; i < _anchors.Length && anchor == null; i++)
        {
            if (_anchors[i].type == type)
            {
                anchor = _anchors[i];
            }
        }
        return anchor;
    }

    public void OnAnimationEvent(AnimationEventEnum type, AnimEventParams parameters)
    {
        // Events that arrive while no module is animating are dropped.
        if (_currentModule != null)
        {
            _currentModule.HandleAnimationEvent(type, parameters);
        }
    }

    public void OnActorSpawn(SpawnCauseEnum cause)
    {
        EnsureAchievementsChecked();
    }

    public void OnActorEvent(ActorEventType characterEvent)
    {
        if (characterEvent == ActorEventType.ShapeshiftInto)
        {
            EnsureAchievementsChecked();
        }
    }

    /// <summary>
    /// The float result is cast back toward zero, so 2.7 becomes 2.
    /// </summary>
    public int AdjustValue(ModulableValueType valueType, int value)
    {
        return (int) AdjustValue(valueType, (float) value);
    }

    public float AdjustValue(ModulableValueType valueType, float value)
    {
        // Initialization is forced first so the module list is built before any value is adjusted.
        EnsureInitialized();
        for (int i = 0; i < _modules.Count; i++)
        {
            // Each module gets the previous module's output, so module order changes the result
            // when additive and multiplicative adjustments are mixed.
            value = _modules[i].AdjustValue(valueType, value);
        }
        return value;
    }
    
    private void AnimationStateChanged(AnimState oldState, AnimState newState)
    {
        // The state change is forwarded before clearing, so the module also sees the transition
        // into the stopped state.
        if (_currentModule != null)
        {
            _currentModule.AnimationStateChanged(oldState, newState);
        }
        if (newState.IsStopped())
        {
            _currentModule = null;
        }
    }

    public void AdjustDamage(ActualDamage damage, IDamageable damageable, AttackRangeType rangeType)
    {
        bool canDamage = false;
        switch (rangeType)
        {
            case AttackRangeType.Melee:
            case AttackRangeType.Explosion:
            case AttackRangeType.Beam:
            case AttackRangeType.ResonantProjectile:
                canDamage = true;
                break;
            case AttackRangeType.Projectile:
                if (damageable.GetTargetType() == TargetTypeEnum.Structure)
                {
                    // Plain projectiles add module debuffs to structures only if the form has
                    // resonance or the hit already carries structure damage.
                    canDamage = _resonance > 0f || damage.structureDamage > 0;
                }
                else
                {
                    canDamage = true;
                }
                break;
            default:
                // Any other range type, such as Impact, adds no module debuffs.
                canDamage = false;
                break;
        }
        if (canDamage)
        {
            for (int i = 0; i < _modules.Count; i++)
            {
                _modules[i].AddDebuffs(damage, rangeType);
            }
        }
        // Runs whether or not debuffs were added. Resonant damage times resonance is truncated and
        // added to structure damage, so 10 resonant at 0.5 adds 5.
        damage.structureDamage += (int) (damage.resonantDamage * _resonance);
    }

    public void ScheduleAddCharge(Vector2 origin, BasePlayer player, int formIndex, float charge)
    {
        for (int i = 0; i < _activeModules.Count; i++)
        {
            // One pickup traveler is created for each active module that can take charge. The
            // stored index is the module's position in _activeModules, which AddModuleCharge uses.
            if (_activeModules[i].CanReceiveCharge())
            {
                PlayerPickupTraveler pickup = Managers.Pickup.CreatePickupTraveler(origin, PickupType.ModuleCharge, player);
                pickup.formIndex = formIndex;
                pickup.moduleIndex = i;
                pickup.charge = charge;
            }
        }
    }

    public void AddModuleCharge(int moduleIndex, float charge)
    {
        // moduleIndex is a position in _activeModules, as set in ScheduleAddCharge, not a slot
        // index.
        _activeModules[moduleIndex].AddCharge(charge);
    }

    private void EnsureAchievementsChecked()
    {
        if (!_achievementsChecked)
        {
            int droneCount = 0;
            for (int i = 0; i < _passiveModules.Count; i++)
            {
                if (_passiveModules[i].moduleType.IsDrone())
                {
                    droneCount++;
                }
            }
            // Counts only passive modules whose type is a drone; three or more unlock the
            // achievement.
            if (droneCount >= 3)
            {
                Managers.Achievements.OnAchievement(AchievementEnum.ThreeDronesAtOnce);
            }
            _achievementsChecked = true;
        }
    }

    /// <summary>
    /// Inspector entry pairing a module animation type and direction with a clip, looked up by
    /// GetAnimation.
    /// </summary>
    [System.Serializable]
    public class ModuleAnimation
    {
        public ModuleAnimType type;
        public Direction direction;
        public AnimationClip animation;
    }
}
