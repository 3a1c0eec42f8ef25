/*
 * Keeps a lookup of every configured stage by type and by category, and hands out stages on
 * request. Initialize fetches the world's banned stage list first and then files each stage
 * through Categorize. Only stages that are not banned go into the per-category lists and their
 * weighted selectors. GetRandomStage draws from those selectors and lowers the weight of each
 * stage it picks. The FreeModule category is handled separately: it picks active or passive
 * modules from a balance score taken over stored and equipped modules.
 */
using System.Collections.Generic;
using System.Linq;
using Collections;

public class StageInfoManager : BaseManager {

  /// <summary>
  /// Amount taken off a stage's selector weight each time GetRandomStage picks it, so a weight of 2
  /// becomes 1.5 after one pick.
  /// </summary>
  private const float SelectedStageWeightDecrease = 0.5f;

  public StageInfo[] stages;

  private GameState _state;
  private PoolManager _pool;
  /// <summary>
  /// Filled once in Initialize and read by Categorize, PreloadStageSprites and GetStage.
  /// </summary>
  private StageTypeEnum[] _bannedStages;

  private MyDictionary<StageTypeEnum, StageInfo> _stagesByType = new MyDictionary<StageTypeEnum, StageInfo>();
  private MyDictionary<StageTypeEnum, MapNavInfo> _stageNavigation = new MyDictionary<StageTypeEnum, MapNavInfo>();
  
  /// <summary>
  /// The structure used to store all the stages for each category. These StageLists are created automatically in the Initialize() method.
  /// </summary>
  private MyDictionary<StageCategoryEnum, List<StageInfo>> _stagesByCategory = new MyDictionary<StageCategoryEnum, List<StageInfo>>();
  /// <summary>
  /// For each category, index i in this selector's weights matches index i in that category's list
  /// in _stagesByCategory, because Categorize appends to both together.
  /// </summary>
  private MyDictionary<StageCategoryEnum, WeightSelector> _weightedSelectorsByCategory = new MyDictionary<StageCategoryEnum, WeightSelector>();

  protected override void Initialize() {
    base.Initialize();
    _state = Managers.GameState;
    _pool = Managers.Pool;
    // Must be set before the loop below, because Categorize checks each stage against the banned
    // list.
    _bannedStages = Managers.World.GetBannedStages();
    for (var i = 0; i < stages.Length; i++) {
      Categorize(stages[i]);
    }
  }

  public void PreloadStageSprites() {
    // Makes sure the banned list is loaded before filtering, so banned stages are never preloaded.
    EnsureInitialized();
    for (int i = 0; i < stages.Length; i++) {
      if (!stages[i].IsStageBanned(_bannedStages)) {
        stages[i].EnsurePreloaded(_pool);
      }
    }
  }

  /// <summary>
  /// Every stage is added to the by-type and navigation maps, even when banned. Only stages that
  /// are not banned get a category list entry and a selector weight.
  /// </summary>
  private void Categorize(StageInfo stage) {
    _stagesByType.Add(stage.type, stage);
    _stageNavigation.Add(stage.type, stage.GetNavInfo());
    if (!stage.IsStageBanned(_bannedStages)) {
      // The first allowed stage of a category creates both its list and its selector, which keeps
      // their indices aligned from the start.
      if (!_stagesByCategory.ContainsKey(stage.category)) {
        _stagesByCategory.Add(stage.category, new List<StageInfo>() { });
        _weightedSelectorsByCategory.Add(stage.category, new WeightSelector());
      }
      _stagesByCategory[stage.category].Add(stage);
      _weightedSelectorsByCategory[stage.category].AddWeight(stage.randomFrequency);
    }
  }

  /// <summary>
  /// If the type is missing, this logs an error and returns whatever TryGetValue wrote to the out
  /// value.
  /// </summary>
  public StageInfo GetStage(StageTypeEnum type) {
    EnsureInitialized();
    StageInfo stage;
    if (!_stagesByType.TryGetValue(type, out stage)) {
      // The error message depends on whether the missing type is in the world's banned list.
      if (_bannedStages.Contains(type)) {
        Log.Err($"Stage {type.ToString()} is banned for world type {_state.GetCurrentWorld().type.ToString()}.");
      } else {
        Log.Err($"Unknown stage type: {type.ToString()}");
      }
    }
    return stage;
  }

  /// <summary>
  /// Note that this kills the random string on every call to GetLessAbundantFreeModule(), so only call this once if you want to know what the module type is.
  /// </summary>
  public StageInfo GetRandomStage(StageCategoryEnum category) {
    StageInfo stage;
    // FreeModule skips the weighted selectors and resolves to ActiveModule or PassiveModule
    // through the module balance check.
    if (category == StageCategoryEnum.FreeModule) {
      stage = GetStage(GetLessAbundantFreeModule());
    } else {
      // The category must already hold at least one stage added by Categorize, because both
      // dictionaries are read with the indexer.
      int index = _weightedSelectorsByCategory[category].GetRandomIndex();
      // Subtract from the stage's weight so it is less likely to show up again
      _weightedSelectorsByCategory[category].AddToWeight(index, -SelectedStageWeightDecrease);
      stage = _stagesByCategory[category][index];
    }
    return stage;
  }

  public StageTypeEnum GetLessAbundantFreeModule() {
    if (ShouldSpawnActiveModule()) {
      return StageTypeEnum.ActiveModule;
    }
    return StageTypeEnum.PassiveModule;
  }

  /// <summary>
  /// Scores modules in storage and in every player's active and passive slots: empty 0, passive -2,
  /// active 3. A negative total means active modules are wanted. A total of exactly zero is settled
  /// by RandomUtils.Bool(). For example, one active and one passive give 3 - 2 = 1, so a passive
  /// module is chosen. Two passives and one active give -1, so an active module is chosen. Two
  /// actives and three passives give 0, so the choice is random.
  /// </summary>
  public bool ShouldSpawnActiveModule() {
    int moduleBalance(ModuleSlot x) {
        return x.IsEmpty() ? 0 
      : x.GetModule().IsPassive() ? -2
      : 3;
    }
    int imbalance = _state.ModuleStorage.Sum(moduleBalance);
    foreach (var player in _state.PlayerStates) {
        for (int i = 0; i < player.calsatiaModules.Length; i++) {
            imbalance += player.calsatiaModules[i].activeModules.Sum(moduleBalance);
            imbalance += player.calsatiaModules[i].passiveModules.Sum(moduleBalance);
        }
    }
    return imbalance < 0 || (imbalance <= 0 && RandomUtils.Bool());
  }

  public MapNavInfo GetNavInfo(StageTypeEnum stageType) {
    MapNavInfo navInfo;
    // A missing entry is only logged at debug level, and the default value is returned.
    if (!_stageNavigation.TryGetValue(stageType, out navInfo)) {
      Log.Debug($"No navigation info found for stage {stageType}");
    }
    return navInfo;
  }
}
