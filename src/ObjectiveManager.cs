/*
 * Tracks the stage's objective enemies as they pass from live to dying to destroyed, and ends the
 * stage once none are left in either state. RegisterStageObjective adds an objective and adds its
 * max health to a shared health pool. OnStageObjectiveDying moves it to the dying list and updates
 * the boss bar or objective UI. OnStageObjectiveDestroyed, hooked to the enemy-destroyed event,
 * removes it from the dying list and calls EndStage when both lists are empty. During a convoy
 * escape, a coroutine polls for objectives outside the expanded camera view and sends them down
 * the same dying-then-destroyed path, recording their entity types.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveManager : BaseManager, OffscreenRadar.IObjectiveSupplier
{
    public OffscreenRadar offscreenRadarPrefab;
    public Sprite defaultObjectiveIconSprite;

    private EventManager _eventManager;
    private CanvasManager _canvasManager;
    private MapState _mapState;

    /// <summary>
    /// _objectives holds live objectives; _dyingObjectives holds those that went through
    /// OnStageObjectiveDying but not yet OnStageObjectiveDestroyed.
    /// </summary>
    private List<IObjective> _objectives = new List<IObjective>();
    private List<IObjective> _dyingObjectives = new List<IObjective>();
    /// <summary>
    /// Set once any objective escapes off camera, then passed to EndStage when the stage ends.
    /// </summary>
    private bool _objectivesEscaped = false;
    /// <summary>
    /// Pooled health of all registered objectives; the current value falls through
    /// DeductObjectiveHealth, while the max only ever grows.
    /// </summary>
    private int _currentObjectivesHealth;
    private int _maxObjectivesHealth;

    
    protected override void Initialize()
    {
        base.Initialize();
        _eventManager = Managers.Event;
        _canvasManager = Managers.Canvas;
        _mapState = Managers.MapState;

        // The destroyed handler only removes objectives already moved to the dying list, so
        // OnStageObjectiveDying must come first or an error is logged.
        _eventManager.onEnemyDestroyed += OnStageObjectiveDestroyed;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Create radar
        _canvasManager.CreateUI<OffscreenRadar>(UILayerEnum.ActionUI, offscreenRadarPrefab, true).SetObjectiveSupplier(this);

        // When the spawn system runs this ObjectiveDependant spawner, it reports full progress
        // (1).
        Managers.Spawn.RegisterSpawner(SpawnOrderEnum.ObjectiveDependant, delegate {
            _eventManager.OnObjectiveProgress(1);
        });
    }


    public void RegisterStageObjective(IObjective objective)
    {
        // Entities that are not objectives are ignored entirely, health included.
        if (objective.IsObjective())
        {
            if (_objectives.Contains(objective))
            {
                Log.Err("Objective already registered on TargetManager: " + objective);
            }
            else
            {
                _objectives.Add(objective);
            }

            // A boss gets the boss bar with its full name instead of a per-objective UI entry.
            if (objective.IsBoss())
            {
                _canvasManager.EnableBossUI();

                _canvasManager.SetBossName(EnemyStrings.GetFullName(objective.GetEntityEnum()));
            }
            else
            {
                _canvasManager.RegisterObjective(objective);
            }
            
            AddObjectivesMaxHealth(objective.GetMaxHealth());
        }
    }

    /// <summary>
    /// Raises current and max by the same amount; e.g. 80/100 plus 50 becomes 130/150.
    /// </summary>
    private void AddObjectivesMaxHealth(int extraHealth)
    {
        _currentObjectivesHealth += extraHealth;
        _maxObjectivesHealth += extraHealth;
    }

    /// <summary>
    /// Extra max health counts only while the objective is still in the live list; a dying or
    /// unknown one is ignored.
    /// </summary>
    public void OnAddMaxHealth(IObjective objective, int extraHealth)
    {
        if (objective.IsObjective() && _objectives.Contains(objective))
        {
            AddObjectivesMaxHealth(extraHealth);
        }
    }
   
    /// <summary>
    /// fled is passed on to the canvas so it can tell an escape apart from a kill.
    /// </summary>
    public void OnStageObjectiveDying(IObjective objective, bool fled = false)
    {
        if (objective.IsObjective())
        {
            if (_objectives.Contains(objective))
            {
                _objectives.Remove(objective);
                _dyingObjectives.Add(objective);
            }
            else
            {
                Log.Err("Objective not registered on TargetManager; can't remove: " + objective);
            }

            if (objective.IsBoss())
            {
                _canvasManager.EnableBossUI(false);
            }
            else
            {
                _canvasManager.RemoveObjective(objective, fled);
            }

            // Checked on every dying call, so players turn invulnerable once the last live
            // objective starts dying, even while some are still in the dying list.
            if (_objectives.Count == 0)
            {
                // No more objectives = invulnerable players
                Managers.Players.SetPlayersInvulnerable(true);
            }
        }
    }

    public void OnStageObjectiveDestroyed(IObjective objective)
    {
        if (objective.IsObjective())
        {
            if (_dyingObjectives.Contains(objective))
            {
                _dyingObjectives.Remove(objective);

                // An objective that is dying but not yet destroyed still holds off EndStage.
                if (_objectives.Count == 0 && _dyingObjectives.Count == 0)
                {
                    Managers.Victory.EndStage(_objectivesEscaped);
                }
            }
            else
            {
                Log.Err("Dying objective not registered on TargetManager; can't remove: " + objective);
            }
        }
    }


    /// <summary>
    /// Zero or negative amounts are ignored, and progress is broadcast only while health stays
    /// above zero; e.g. max 100 with 30 left, deducting 10 sends 0.2, then deducting 30 sends
    /// nothing.
    /// </summary>
    public void DeductObjectiveHealth(int health)
    {
        if (health > 0)
        {
            _currentObjectivesHealth -= health;

            if (_currentObjectivesHealth > 0)
            {
                _eventManager.OnObjectiveProgress(GetObjectiveProgress());
            }
        }
    }

    public float GetObjectiveProgress()
    {
        return (float) _currentObjectivesHealth / (float) _maxObjectivesHealth;
    }


    public List<IObjective> GetObjectives()
    {
        // Returns the live list itself, so callers see later changes and must not iterate it while
        // objectives are removed.
        return _objectives;
    }

    /// <summary>
    /// Locks the camera, then polls at a fixed interval until no live objectives remain, whether
    /// they escaped or died. Afterwards it stores the escaped entity types as the current stage's
    /// convoy composition.
    /// </summary>
    public IEnumerator ConvoyEscapeCoroutine()
    {
        Managers.Camera.Lock();

        List<EntityEnum> escapedUnits = new List<EntityEnum>();

        while (GetObjectives().Count > 0)
        {
            yield return new WaitForSeconds(TimeConstants.ObjectivesEscapedPollTime);
            RemoveEscapedObjectives(escapedUnits);
        }

        _mapState.currentStage.convoyComposition = escapedUnits;
    }

    public void RemoveEscapedObjectives(List<EntityEnum> escapedUnits)
    {
        Bounds cameraBounds = Managers.Camera.GetCameraBounds();
        cameraBounds.Expand(SpaceConstants.ObjectiveEscapeCameraMargin); // Give a bit of time, so they don't vanish on the edge of the screen

        List<IObjective> objectives = this.GetObjectives();
        // Candidates are gathered first because OnStageObjectiveDying removes them from the list
        // being scanned.
        List<IObjective> objectivesToRemove = new List<IObjective>();

        for (int i = 0; i < objectives.Count; i++)
        {
            if (!cameraBounds.Contains(objectives[i].GetCenter()))
            {
                objectivesToRemove.Add(objectives[i]);
            }
        }

        if(objectivesToRemove.Count > 0)
        {
            _objectivesEscaped = true;
            
            for (int i = 0; i < objectivesToRemove.Count; i++)
            {
                // The cast requires every escaping objective to be an EnemyEntity.
                var enemy = (EnemyEntity)objectivesToRemove[i];
                escapedUnits.Add(enemy.entityEnum);

                // Dying and destroyed run back to back, so the last escape empties both lists and
                // can call EndStage at once with _objectivesEscaped already set.
                OnStageObjectiveDying(objectivesToRemove[i], true);
                OnStageObjectiveDestroyed(objectivesToRemove[i]);
                Destroy(objectivesToRemove[i].GetGameObject());
            }
        }
    }

    public bool AnyObjectivesOnStage()
    {
        bool result = false;

        // Stops at the first objective with positive health and an active GameObject; an empty
        // list returns false.
        for (int i = 0; i < _objectives.Count && !result; i++)
        {
            if(_objectives[i].GetHealth() > 0 && _objectives[i].GetGameObject().activeInHierarchy)
            {
                result = true;
            }
        }

        return result;
    }


    public void InitializeObjectiveIcon(Image icon, IObjective objective)
    {
        Sprite sprite = objective.GetIcon();
        // Uses the default sprite when the objective has none, and SetNativeSize then sizes the
        // image to whichever sprite was chosen.
        icon.sprite = (sprite != null) ? sprite : defaultObjectiveIconSprite;
        icon.SetNativeSize();

        icon.material = objective.GetIconPalette();
    }
}
