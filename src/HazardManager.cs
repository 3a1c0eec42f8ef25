/*
 * Rolls which hazards a world has and which of them appear in each stage, then spawns and tracks
 * them. CreateWorldHazards draws distinct hazard types by frequency weight for a world type and
 * tier, giving each its own stage incidence. In a non-boss action scene, Initialize rolls each
 * world hazard against its incidence and caps the count; CreateStageHazards then pulls the
 * matching prefabs from the pool disabled, and Start activates them. The live hazard list then
 * answers foreground, icon and vision queries.
 */
using System.Collections.Generic;
using UnityEngine;

// Deals with a stage's hazards, and the creation of the randomized hazards parameters.
public class HazardManager : BaseManager
{
    public BaseHazard[] hazards;
    public Sprite unknownHazardIcon;

    [Tooltip("Number of hazards present in a world.")]
    public DiffRandomInt worldHazards;
    [Tooltip("Chance of an active world hazard to be present in each stage.")]
    public DiffFloat hazardStageIncidence;
    [Tooltip("Maximum concurrent hazards in a single stage (not world).")]
    public DiffRandomInt maxStageHazards;

    /// <summary>
    /// Relative noise amount passed to RandomUtils.Noise when rolling each hazard's stage
    /// incidence.
    /// </summary>
    private const float StageIncidenceNoise = 0.4f;

    /// <summary>
    /// Hazards spawned for the current stage; CreateStageHazards replaces its contents, and
    /// GetHazards hands out this same list.
    /// </summary>
    private List<BaseHazard> _currentHazards = new List<BaseHazard>();

    protected override void Initialize()
    {
        base.Initialize();

        if (Managers.Scene.IsActionScene() && Managers.Scene.GetStageCategory() != StageCategoryEnum.Boss)
        {
            // Select the current hazards of world.
            var stageType = Managers.GameState.currentStageType;
            // Stays Undefined when the map has no current tile, and that value is still used for
            // the ban check.
            var currentTerrain = TerrainEnum.Undefined;
            var tile = Managers.MapState.GetCurrentTile();
            if (tile != null)
            {
                currentTerrain = tile.terrain;
            }
            var hazards = this.SelectHazards(stageType, currentTerrain);
            // The debug manager receives the rolled list before any prefab is created.
            Managers.Debug.OverrideHazards(hazards, stageType, currentTerrain);

            // Instantiate hazards prefab.
            this.CreateStageHazards(hazards, false);
        }
        else
        {
            // Remove from preview scene (with no sky)
            Managers.Canvas.SetHazardIcons(new List<Sprite>());
        }
    }

    public List<HazardEnum> SelectHazards(StageTypeEnum stageType, TerrainEnum terrainType)
    {
        List<HazardEnum> hazards = new List<HazardEnum>();

        // Select hazards
        var worldHazards = Managers.GameState.GetCurrentWorld().GetHazards();
        for (int i = 0; i < worldHazards.Count; i++)
        {
            var currentHazard = worldHazards[i].hazardType;
            var isBanned = currentHazard.IsBanned(stageType, terrainType);

            // Random.value lies in 0..1, so an incidence of 0.3 keeps the hazard in about 30% of
            // stages; banned hazards are never rolled.
            if (!isBanned && Random.value < worldHazards[i].stageIncidence)
            {
                hazards.Add(currentHazard);
            }
        }

        // Don't allow too many hazards at a single time (not world).
        this.maxStageHazards.Recalculate();
        // Trims the rolled set at random down to the freshly recalculated cap: 4 rolled hazards
        // with a cap of 2 lose two random entries.
        while (hazards.Count > this.maxStageHazards)
        {
            hazards.RemoveAt(Random.Range(0, hazards.Count));
        }

        // Return final list
        return hazards;
    }

    public void CreateStageHazards(List<HazardEnum> hazards, bool enabled)
    {
        // Destroy old hazards
        for (int i = 0; i < this._currentHazards.Count; ++i)
        {
            // Every earlier hazard is handed to Remove with the Reinitialization reason before the
            // list is cleared and refilled.
            this._currentHazards[i].Remove(RemoveReasonEnum.Reinitialization);
        }
        this._currentHazards.Clear();

        // Create new hazards
        SkyInfo sky = null;
        var hazardIcons = new List<Sprite>();
        for (int i = 0; i < hazards.Count; i++)
        {
            BaseHazard newHazard = this.CreateHazard(hazards[i], enabled);
            // A type with no prefab in the hazards array yields null and is dropped, so it gets
            // neither a list entry nor an icon.
            if (newHazard != null)
            {
                this._currentHazards.Add(newHazard);
                hazardIcons.Add(newHazard.icon);

                // The first created hazard that carries sky info decides the sky; if none does,
                // OverrideSky receives null.
                if (sky == null && newHazard.skyInfo != null)
                {
                    sky = newHazard.skyInfo;
                }
            }
        }

        // Override as soon as possible, so that it appears nice, while loading
        Managers.Sky.OverrideSky(sky);

        Managers.Canvas.SetHazardIcons(hazardIcons);
    }

    protected void Start()
    {
        // Only enables when Initialize created something; in boss and non-action scenes the list
        // stays empty.
        if (this._currentHazards.Count > 0)
        {
            this.EnableHazards();
        }
    }

    public Sprite GetHazardLargeIcon(HazardEnum type, bool enabled = true)
    {
        // Falls back to the unknown icon when enabled is false or no prefab of that type exists.
        Sprite icon = unknownHazardIcon;
        if (enabled)
        {
            BaseHazard prefab = GetHazardPrefab(type);
            if (prefab != null)
            {
                icon = prefab.largeIcon;
            }
        }
        return icon;
    }

    private BaseHazard GetHazardPrefab(HazardEnum type)
    {
        BaseHazard prefab = null;
        if (type != HazardEnum.None)
        {
            // Linear scan that stops at the first prefab whose type matches; None is never looked
            // up.
            for (int i = 0; i < hazards.Length && prefab == null; ++i)
            {
                if (hazards[i].GetHazardType() == type)
                {
                    prefab = hazards[i];
                }
            }
        }
        return prefab;
    }

    private BaseHazard CreateHazard(HazardEnum type, bool enabled)
    {
        BaseHazard hazard = null;
        BaseHazard prefab = GetHazardPrefab(type);
        if (prefab != null)
        {
            // Preloads the prefab in the pool with a count of 1, then pops an instance parented
            // under this manager.
            prefab.EnsurePreloaded(Managers.Pool, 1);
            hazard = Managers.Pool.PopFromPool(prefab, this.transform, enabled, enabled);
        }
        return hazard;
    }

    private void EnableHazards()
    {
        for (int i = 0; i < this._currentHazards.Count; i++)
        {
            // Activate hazards
            this._currentHazards[i].SetGameObjectActive(true);

            // Display tutorial
            var type = this._currentHazards[i].GetHazardType();
            // The first time a hazard type is met, its tutorial popup is shown and the type is
            // marked as encountered in the save data.
            if (!Managers.Save.WasHazardEncountered(type))
            {
                var hazardContent = new TutorialContent(TutorialType.Hazards, 0, 0, (int)type);
                Managers.Tutorial.DisplayTutorial(hazardContent, TutorialMode.Popup);
                Managers.Save.SetHazardEncountered(this._currentHazards[i].GetHazardType());
            }
        }
    }

    public SceneForeground GetForegroundPrefab()
    {
        // Initialization runs first, so a call made before Initialize still sees the stage's
        // hazards; the first hazard with a foreground prefab wins.
        EnsureInitialized();
        SceneForeground foreground = null;
        for (int i = 0; i < _currentHazards.Count && foreground == null; ++i)
        {
            foreground = _currentHazards[i].GetForegroundPrefab();
        }
        return foreground;
    }

    public List<BaseHazard> GetHazards()
    {
        return _currentHazards;
    }

    public List<World.HazardIncidence> CreateWorldHazards(WorldType worldType, int worldTier)
    {
        // Set number of hazards
        worldHazards.Recalculate(1f, worldTier, 0);
        int numHazards = worldHazards;

        // Create weights for hazards' selection
        List<BaseHazard> weightVariables = new List<BaseHazard>();
        WeightSelector hazardWeights = new WeightSelector();
        // weightVariables and hazardWeights are filled in step, so an index from the selector is
        // also an index into weightVariables.
        for (int i = 0; i < this.hazards.Length; ++i)
        {
            if (this.hazards[i].CanApply(worldType))
            {
                weightVariables.Add(this.hazards[i]);
                hazardWeights.AddWeight(this.hazards[i].frequency);
            }
        }

        // Randomly select hazards
        var result = new List<World.HazardIncidence>();
        for (int i = 0; i < numHazards; i++)
        {
            int idx = hazardWeights.GetRandomIndex();

            // Remove variable
            hazardWeights.MultiplyWeight(idx, 0);

            // Add to list
            result.Add(new World.HazardIncidence(weightVariables[idx].GetHazardType(), this.GetHazardIncidence(worldTier)));
        }

        return result;
    }

    public float GetHazardIncidence(int worldTier)
    {
        hazardStageIncidence.Recalculate(worldTier: worldTier);
        // Scales the tier's base incidence by one plus a noise term, then applies Cap01: a base of
        // 0.5 with noise 0.2 gives 0.6, while 0.9 with noise 0.3 gives 1.17 before the cap.
        return ((float)hazardStageIncidence * (1 + RandomUtils.Noise(StageIncidenceNoise))).Cap01();
    }

    public bool IsVisionObstructed()
    {
        bool obstructed = false;
        // Stops at the first hazard that reports obstruction; with no hazards the answer is false.
        for (int i = 0; i < _currentHazards.Count && !obstructed; ++i)
        {
            obstructed = _currentHazards[i].ObstructsVision();
        }
        return obstructed;
    }

    public bool IsVisionObstructed(Vector2 position)
    {
        bool obstructed = false;
        for (int i = 0; i < _currentHazards.Count && !obstructed; ++i)
        {
            obstructed = _currentHazards[i].ObstructsVision(position);
        }
        return obstructed;
    }

}
