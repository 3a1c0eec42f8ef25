/*
 * Answers terrain height questions by casting a ray straight down through the terrain layers at a
 * given x. The cast starts at y 100 and reaches 200 units, covering y from 100 down to -100. All
 * casts write into one shared five-slot hit buffer. When there is no hit, ground height falls back
 * to 0. Spawn platforms count as ground by default according to the current scene's setting.
 */
using UnityEngine;

public class TerrainManager : BaseManager {

  private Scene _scene;
  private SceneComponentsManager _componentsManager;
  private LayerManager _layerManager;
  private FluidManager _fluidManager;

  /// <summary>
  /// Shared hit buffer. It holds at most five hits per cast, and later casts overwrite it.
  /// </summary>
  private RaycastHit2D[] _raycastResults = new RaycastHit2D[5];
  private const float RaycastOriginHeight = 100f;
  private const float RaycastDepth = 200f;

  protected override void Initialize() {
    base.Initialize();
    _scene = Managers.Scene.GetScene();
    _componentsManager = Managers.SceneComponents;
    _layerManager = Managers.Layer;
    _fluidManager = Managers.Fluid;
  }

  /// <summary>
  /// Get the y value of the start of the tallest hill/platform. Note that this could be 0 if there are no hills or platforms.
  /// </summary>
  public float GetGroundLevel(bool includeHills, bool includePlatforms, bool includeFluid = false) {
    EnsureInitialized();
    float result = _componentsManager.GetGroundLevel(includeHills, includePlatforms);
    if (includeFluid) {
      // With fluid included, the result is whichever is higher: ground or fluid.
      result = Mathf.Max(result, _fluidManager.GetFluidLevel());
    }
    return result;
  }

  /// <summary>
  /// Directly returns the ground y value at the specified x value.
  /// </summary>
  public float GetGroundAt(float x) {
    // Uses the scene's platformsAreGround flag to decide whether spawn platforms count as ground.
    return GetGroundAt(x, _scene.platformsAreGround);
  }

  public float GetGroundAt(float x, bool includeSpawnPlatforms) {
    // Stays 0 when the ray hits nothing.
    float groundY = 0f;
    RaycastHit2D hit;
    if (GetGroundAt(x, includeSpawnPlatforms, out hit)) {
      groundY = hit.point.y;
    }
    return groundY;
  }

  public bool GetGroundAt(float x, bool includeSpawnPlatforms, out RaycastHit2D hit) {
    var origin = new Vector2(x, RaycastOriginHeight);
    // The mask decides whether spawn platforms can be hit as well as terrain.
    LayerMask mask = includeSpawnPlatforms ? _layerManager.terrainAndSpawnPlatformLayerMask : _layerManager.terrainLayerMask;
    bool hasGround = Physics2D.RaycastNonAlloc(origin, Vector2.down, _raycastResults, RaycastDepth, mask) >= 1;
    if (hasGround) {
      // The first entry in the buffer is used as the ground hit.
      hit = _raycastResults[0];
      return hasGround;
    }
    hit = default(RaycastHit2D);
    return hasGround;
  }

  public Hill GetHillAt(float x) {
    var origin = new Vector2(x, RaycastOriginHeight);
    LayerMask mask = _layerManager.terrainLayerMask;
    int results = Physics2D.RaycastNonAlloc(origin, Vector2.down, _raycastResults, RaycastDepth, mask);
    Hill hill = null;
    // Checks each returned hit in turn and stops at the first collider that has a Hill in its
    // parents. Returns null if none do.
    for (int i = 0; i < results && hill == null; i++) {
      hill = _raycastResults[i].collider.GetComponentInParent<Hill>();
    }
    return hill;
  }
}
