/*
 * Scene manager for a stage scene. On Initialize it settles which stage the game state is in,
 * falling back to the scene's debug stage when running in the editor. It then derives fixed
 * rectangular scene bounds from the level width and scene height constants. When the stage starts
 * it plays the stage's music. It also works out spawn heights for each kind of mobility from the
 * terrain and fluid levels.
 */
using UnityEngine;

public class StageSceneManager : GameSceneManager {

  private TerrainManager _terrainManager;
  private FluidManager _fluidManager;

  protected Bounds _sceneBounds;
  protected StageInfo _stage;

  protected override void Initialize() {
    base.Initialize();
    _terrainManager = Managers.Terrain;
    _fluidManager = Managers.Fluid;
    // An undefined stage type is only replaced in the editor. Outside the editor it is logged, and
    // the Undefined type still goes to GetStage.
    if (_gameState.currentStageType == StageTypeEnum.Undefined) {
      if (Managers.Debug.IsEditor()) {
        _gameState.currentStageType = _scene.defaultDebugStageType;
      } else {
        Log.Err("Undefined stage type on game state.");
      }
    }

    _stage = Managers.StageInfo.GetStage(_gameState.currentStageType);

    // Calculate scene bounds
    Vector2 size = new Vector2(_scene.levelWidth, SpaceConstants.SceneHeight);
    // The centre is at x 0 and y height/2 - margin, so the bounds run from -margin up to height -
    // margin. For example, width 40, height 20 and margin 2 give a centre of (0, 8), x from -20 to
    // 20 and y from -2 to 18.
    Vector2 position = new Vector2(0, (size.y / 2f) - SpaceConstants.UndergroundMargin);
    _sceneBounds = new Bounds(position, size);
  }

  protected override void OnStageStart() {
    base.OnStageStart();
    SetMusic();
  }

  protected virtual void SetMusic() {
    MusicType musicType = _stage.type.GetMusicUsage();
    // Stage types with no music mapping leave the current music unchanged.
    if (musicType != MusicType.Undefined) {
      _musicManager.PlayMusic(musicType, true, 0f, false, true, WorldType.Undefined);
    }
  }

  public StageInfo GetStage() {
    EnsureInitialized();
    return _stage;
  }

  public override StageCategoryEnum GetStageCategory() {
    EnsureInitialized();
    return GetStage().category;
  }

  public override bool HasSceneBounds() {
    return true;
  }
  public override Bounds GetSceneBounds() {
    EnsureInitialized();
    return _sceneBounds;
  }

  /// <summary>
  /// Anchors are turned into positions within _sceneBounds, so this relies on Initialize having
  /// filled them in.
  /// </summary>
  public Bounds GetAnchoredBounds(Vector2 anchorMin, Vector2 anchorMax) {
    return new Bounds() {
      min = _sceneBounds.GetAnchoredPosition(anchorMin),
      max = _sceneBounds.GetAnchoredPosition(anchorMax)
    };
  }

  /// <summary>
  /// Ground level comes from a terrain raycast at x, and the fluid level is the same across the
  /// whole scene.
  /// </summary>
  public override float GetBaseSpawnHeight(MobilityType mobility, float x) {
    float baseHeight;
    float groundLevel = _terrainManager.GetGroundAt(x);
    float fluidLevel = _fluidManager.GetFluidLevel();
    switch (mobility) {
      case MobilityType.WaterSurface:
        baseHeight = fluidLevel;
        break;
      case MobilityType.Underwater:
        // Underwater spawns use a base height 1.5 units above the fluid level.
        baseHeight = fluidLevel + 1.5f;
        break;
      case MobilityType.Hover:
      case MobilityType.AirAndUnderwater:
      case MobilityType.Jet:
        // Flyers take whichever is higher: ground plus flyer clearance, or fluid plus water
        // clearance. This keeps them clear of both.
        baseHeight = Mathf.Max(groundLevel + PhysicsConstants.FlyerGroundClearance, fluidLevel + PhysicsConstants.FlyerWaterClearance);
        break;
      default:
        baseHeight = groundLevel;
        break;
    }
    return baseHeight;
  }
}
