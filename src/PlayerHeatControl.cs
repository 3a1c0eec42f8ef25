/*
 * Ticks heat for one player form every 0.2 seconds and applies it to the entity's heat limiter.
 * The per-tick amount blends the world's dry and underwater rates by submersion, then is shifted
 * by burning or freeze debuffs. A form whose Eden rate is negative is treated as a cooldown form:
 * it shows overheat and low-heat hints and cannot shapeshift while overheated. Any other form is
 * forced into the next shapeshift once the limiter is at max and the form can attack.
 */
using UnityEngine;

public class PlayerHeatControl : BasePlayerFormComponent, IActorControlComponent
{
    private const float TickInterval = 0.2f;

    private const int BurningHeatPerTick = 20;
    private const int FrozenHeatPerTick = -10;

    [System.Serializable]
    public class WorldHeat
    {
        public WorldType worldType;
        [Tooltip("Heat generated (or consumed, if negative) per tick in this world type")]
        public int heatPerTick;
        [Tooltip("Heat generated (or consumed, if negative) per tick while underwater.")]
        public int underwaterHeatPerTick;
    }

    [Tooltip("Heat information for each world type")]
    [ArrayElementTitle("worldType")]
    public WorldHeat[] worldHeatInfo;

    private DebugManager _debugManager;
    private PlayerLimiterHeat _limiter;
    private WorldHeat _currentWorldHeat;

    private float _nextTick;
    private bool _isCooldownForm;
    private Hint _overheatHint;
    private Hint _lowHeatHint;

    protected override void Initialize()
    {
        base.Initialize();
        _debugManager = Managers.Debug;
        // The cooldown-form flag comes from the sign of the Eden entry, so worldHeatInfo needs an
        // Eden entry.
        _isCooldownForm = GetWorldHeat(WorldType.Eden).heatPerTick < 0;
        // The current world's rates are looked up once, at initialization.
        _currentWorldHeat = GetWorldHeat(Managers.GameState.GetCurrentWorld().type);
        // The cast requires the entity's attack limiter to be a heat limiter.
        _limiter = (PlayerLimiterHeat) _entity.GetAttackLimiter();
        
        if (_isCooldownForm)
        {
            _overheatHint = CreateHint(HintStrings.Overheat, Colors.LightRed);
            _lowHeatHint = CreateHint(HintStrings.LowHeat, Colors.LightBlue);
        }
    }

    private Hint CreateHint(string text, Color color)
    {
        Hint hint = Managers.Hints.AddHint(HintType.Main, _form, text, Direction.Down, color, false);
        hint.SetShowArrow(false);
        hint.SetWobble(false);
        hint.Show(false);
        return hint;
    }

    public bool DoPhysicsUpdate()
    {
        bool wasUpdated = false;
        // The InfiniteAmmo debug flag stops heat ticks. The next tick is scheduled only when the
        // limiter accepts one, so a refused tick is retried on the next physics update.
        if (Time.time > _nextTick && !_debugManager.GetFlag(DebugFlagEnum.InfiniteAmmo))
        {
            int heatPerTick = GetAdjustedHeatPerTick();
            if (_limiter.TryHeatTick(heatPerTick))
            {
                 _nextTick = Time.time + TickInterval;
            }
        }
        if (_isCooldownForm)
        {
            bool overheated = _limiter.IsOverheated();
            _overheatHint.Show(overheated);
            _form.EnableShapeshift(!overheated);
            _lowHeatHint.Show(_limiter.IsLowHeat());
        }
        // Only this forced shapeshift makes the update report that it executed.
        if (!_isCooldownForm && _limiter.IsAtMax() && _form.CanAct(ActionCategory.Attack))
        {
            _entity.ShapeshiftNext(false);
            wasUpdated = true;
        }
        return wasUpdated;
    }

    public int GetPriority()
    {
        return GameConstants.ForcedShapeshiftPriority;
    }

    public int GetAdjustedHeatPerTick()
    {
        // Mathf.Lerp clamps submersion to 0..1. With a dry rate of 10 and an underwater rate of
        // -10, half submersion gives 0.
        float heatPerTick = Mathf.Lerp(_currentWorldHeat.heatPerTick, _currentWorldHeat.underwaterHeatPerTick, _form.GetSubmersion());
        if (Managers.Debuff.GetDebuff(_entity, DebuffType.Burning))
        {
            heatPerTick += BurningHeatPerTick;
        }
        if (Managers.Debuff.GetDebuff(_entity, DebuffType.Freeze))
        {
            heatPerTick += FrozenHeatPerTick;
        }
        // The cast truncates toward zero, so -9.5 becomes -9.
        return (int) heatPerTick;
    }

    private WorldHeat GetWorldHeat(WorldType worldType)
    {
        // Returns the first entry for the world type, or null when none matches.
        WorldHeat worldHeat = null;
        for (int i = 0; i < worldHeatInfo.Length && worldHeat == null; i++)
        {
            if (worldHeatInfo[i].worldType == worldType)
            {
                worldHeat = worldHeatInfo[i];
            }
        }
        return worldHeat;
    }
}
