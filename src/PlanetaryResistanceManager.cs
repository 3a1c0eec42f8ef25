/*
 * Drives the planetary resistance bar and the planet events that fire as resistance falls. When
 * the map exists, Initialize shows the bar and builds the event list, giving each event a point
 * threshold from its percentage at the world tier reached. Resistance is stored as points in map
 * state. The conversions map a 0..1 factor onto the range from the depletion threshold to full, so
 * a factor of 0 already shows an empty bar. GetTriggeredEvent checks the event at the map's
 * next-event index, and DepletePoint removes points one at a time with an explosion at the bar
 * tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlanetaryResistanceManager : BaseManager
{
    [ArrayElementTitle("type")]
    [Tooltip("Events that will trigger when a percentage of the enemies are destroyed.")]
    public PlanetEventDefinition[] eventDefinitions;

    public PlanetaryResistanceTraveler planetaryResistanceEffectPrefab;

    [Tooltip("The planetary resistance bar is considered entirely depleted  when this proportion of enemy forces (or less) remain.")]
    public float resistanceDepletionThreshold = 0.2f;

    public AudioVisualEffect depleteResistanceExplosionPrefab;

    /// <summary>
    /// A single static wait object, reused between traveler spawns.
    /// </summary>
    private static readonly WaitForSeconds ResistanceEffectInterval = new WaitForSeconds(0.15f);

    private List<PlanetEvent> _events = new List<PlanetEvent>();

    private GameState _gameState;
    private MapState _mapState;
    private PlanetaryResistanceBar _resistanceBar;


    protected override void Initialize()
    {
        base.Initialize();
        _gameState = Managers.GameState;
        _mapState = Managers.MapState;
        _resistanceBar = Managers.Canvas.planetaryResistanceBar;

        if (_mapState.isMapGenerated) // If the map hasn't been generated yet, it's ok, we'll leave the UIs for later.
        {
            _resistanceBar.SetGameObjectActive(true);
            UpdatePlanetaryResistance();
            InitializeEvents();
        }
    }

    public void UpdatePlanetaryResistance()
    {
        _resistanceBar.UpdateResistance();
    }


    // NOTE: Although the addition of new planet events could be defined dynamically, I think it is sufficient to have them predefined in the GameData asset.
    private void InitializeEvents()
    {
        for (int i = 0; i < eventDefinitions.Length; i++)
        {
            AddEvent(eventDefinitions[i]);
        }
    }

    private void AddEvent(PlanetEventDefinition definition)
    {
        PlanetEvent planetEvent = null;

        switch (definition.type)
        {
            case PlanetEventEnum.ActiveModule:
                // Only one of the ActiveModule and PassiveModule events is created, chosen by the
                // map's giftActiveModule flag.
                if (_mapState.giftActiveModule)
                {
                    planetEvent = new PlanetEvent_OrbitDrop(StageTypeEnum.ActiveModule);
                }
                break;

            case PlanetEventEnum.PassiveModule:
                if (!_mapState.giftActiveModule)
                {
                    planetEvent = new PlanetEvent_OrbitDrop(StageTypeEnum.PassiveModule);
                }
                break;

            case PlanetEventEnum.Heart:
                planetEvent = new PlanetEvent_OrbitDrop(StageTypeEnum.HeartInstall);
                break;

            case PlanetEventEnum.Exit:
                planetEvent = new PlanetEvent_Exit();
                break;

            case PlanetEventEnum.ShieldCollapse:
                planetEvent = new PlanetEvent_ShieldCollapse();
                break;

            default:
                Log.Err("Unknown planet event: " + definition.type);
                break;
        }

        if (planetEvent != null)
        {
            planetEvent.definition = definition;
            planetEvent.resistancePoints = ResistanceFactorToPoints(definition.GetResistancePercentage(_gameState.WorldTierReached));
            _events.Add(planetEvent);
        }

        // The list is re-sorted after each addition, so index order follows PlanetEvent's own
        // comparison, which GetEvent and the map's next-event index rely on.
        _events.Sort();
    }

    public List<PlanetEvent> GetEvents()
    {
        return _events;
    }

    public PlanetEvent GetEvent(int eventNumber)
    {
        PlanetEvent result = null;
        // An out-of-range index, including one past the last event, gives null.
        if (eventNumber >= 0 && eventNumber < _events.Count)
        {
            result = _events[eventNumber];
        }

        return result;
    }

    public PlanetEvent GetTriggeredEvent()
    {
        PlanetEvent result = GetEvent(_mapState.nextEvent);
        // An event at the next index that cannot trigger yet also gives null.
        if (result != null && !result.CanTrigger(_mapState))
        {
            result = null;
        }
        return result;
    }

    public float GetCurrentResistanceFactor()
    {
        return PointsToResistanceFactor(_mapState.currentResistancePoints);
    }

    public int ResistanceFactorToPoints(float factor)
    {                
        // Maps the factor onto the span from threshold to 1, then truncates; e.g. threshold 0.2,
        // factor 0.5, max 100 gives 0.6, so 60 points.
        return (int) (Mathf.Lerp(resistanceDepletionThreshold, 1f, factor).Cap(0f, 1f) * _mapState.maxResistancePoints);
    }
    
    public float PointsToResistanceFactor(int points)
    {
        float progress = (float) points / _mapState.maxResistancePoints;
        // Inverse of the mapping above: 60 of 100 gives (0.6 - 0.2) / 0.8 = 0.5, and 20 points or
        // fewer give 0.
        return Mathf.InverseLerp(resistanceDepletionThreshold, 1f, progress).Cap(0f, 1f);
    }
    
    public IEnumerator DepleteBarCoroutine(int points, Vector2 fromPosition)
    {
        List<PlanetaryResistanceTraveler> effects = new List<PlanetaryResistanceTraveler>();
        
        // Spawns one traveler per point, 0.15 s apart, then runs the pickup manager's
        // force-collect coroutine.
        for (int i = 0; i < points; i++)
        {
            PlanetaryResistanceTraveler effect = Managers.Canvas.PopUIFromPool(UILayerEnum.PickupTravelers, planetaryResistanceEffectPrefab);
            effect.Spawn(fromPosition);
            effects.Add(effect);

            yield return ResistanceEffectInterval;
        }

        yield return Managers.Pickup.ForceCollectCoroutine();
    }

    public Vector2 GetBarTipPosition()
    {
        return _resistanceBar.GetBarTipPosition();
    }

    public void DepletePoint()
    {
        // The tip is read before and after the decrement so the explosion appears at the middle of
        // the removed slice.
        Vector2 a = GetBarTipPosition();
        _mapState.currentResistancePoints--;
        UpdatePlanetaryResistance();
        Vector2 b = GetBarTipPosition();

        Managers.Pool.PopFromPool(depleteResistanceExplosionPrefab, _resistanceBar.transform).Init((a + b) / 2);
    }
}
