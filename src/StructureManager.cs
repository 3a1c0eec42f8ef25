/*
 * Tracks the structures, occluders and buildings in the scene, and selects building prefabs by
 * weight. Initialize preloads the edge and building prefabs and adds one selector weight per
 * prefab, so selector indices match buildingPrefabs indices. A coroutine started in Start
 * recalculates occlusion for one registered structure per cycle, in round-robin order. Selection,
 * banning and uniqueness all work by setting selector weights to zero. Building depth order comes
 * from sorting the registered buildings by height.
 */
using Collections;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class StructureManager : BaseManager {

  private class BuildingComparer : IComparer<Building> {
    /// <summary>
    /// Orders buildings by GetSize().y in ascending order, so shorter buildings sort first.
    /// </summary>
    public int Compare(Building building1, Building building2) {
      return (building1.GetSize().y - building2.GetSize().y).Sign();
    }
  }

  public Building[] buildingPrefabs;
  public StructureEdge leftEdgePrefab;
  public StructureEdge rightEdgePrefab;

  private StructureManager.BuildingComparer _comparer = new StructureManager.BuildingComparer();
  /// <summary>
  /// Weights are added in buildingPrefabs order, so a selector index is also a prefab index.
  /// </summary>
  private WeightSelector _buildingSelector = new WeightSelector();

  private List<BaseStructure> _structures = new List<BaseStructure>();
  private List<IOccluder> _occluders = new List<IOccluder>();
  private List<Building> _buildings = new List<Building>();

  private PoolManager _pool;

  protected override void Initialize() {
    base.Initialize();
    _pool = Managers.Pool;

    leftEdgePrefab.EnsurePreloaded(_pool);
    rightEdgePrefab.EnsurePreloaded(_pool);

    for (int i = 0; i < buildingPrefabs.Length; i++) {
      buildingPrefabs[i].EnsurePreloaded(_pool);
      _buildingSelector.AddWeight(buildingPrefabs[i].GetFrequency());
    }
  }

  private void Start() {
    StartCoroutine(RecalculateOcclusionCoroutine());
  }

  private IEnumerator RecalculateOcclusionCoroutine() {
    var waitUpdate = new WaitForFixedUpdate();
    var waitFrame = new WaitForEndOfFrame();
    int i = 0;
    // Each pass handles a single structure, then waits for the next fixed update and the end of
    // that frame. This spreads occlusion work across frames.
    while (true) {
      if (_structures.Count > 0) {
        // Advances before use and wraps to 0 at or past Count. This also keeps i in range after
        // structures are unregistered. With three structures the order is 1, 2, 0, 1, and so on.
        if (++i >= _structures.Count) {
          i = 0;
        }
        _structures[i].RecalculateOcclusion();
      }
      yield return waitUpdate;
      yield return waitFrame;
    }
  }

  /// <summary>
  /// Do not modify this list outside StructureManager.
  /// </summary>
  public List<BaseStructure> GetStructures() {
    return _structures;
  }

  /// <summary>
  /// Do not modify this list outside StructureManager.
  /// </summary>
  public List<IOccluder> GetOccluders() {
    return _occluders;
  }

  public void RegisterStructure(BaseStructure structure) {
    _structures.Add(structure);
    // Every structure is also registered as an occluder. RegisterOccluder is for occluders that
    // are not structures.
    _occluders.Add(structure);
    if (structure is Building) {
      _buildings.Add((Building)structure);
    }
  }

  public void UnregisterStructure(BaseStructure structure) {
    _structures.Remove(structure);
    _occluders.Remove(structure);
    if (structure is Building) {
      _buildings.Remove((Building)structure);
    }
  }

  public void RegisterOccluder(IOccluder occluder) {
    _occluders.Add(occluder);
  }

  public void UnregisterOccluder(IOccluder occluder) {
    _occluders.Remove(occluder);
  }

  /// <summary>
  /// If the element is unique, change its weight to 0.
  /// </summary>
  public Building SelectRandomBuildingPrefab() {
    int index = _buildingSelector.GetRandomIndex();
    var building = buildingPrefabs[index];
    if (building.isUnique) {
      // A zero weight means a unique building can never be drawn again. IsBanned will then also
      // report it as banned.
      _buildingSelector.MultiplyWeight(index, 0f);
    }
    return building;
  }


  /// <summary>
  /// After sorting by height, each building receives its index and the highest index. For example,
  /// heights 2, 5 and 3 sort to 2, 3, 5, which receive (0, 2), (1, 2) and (2, 2).
  /// </summary>
  public void UpdateBuildingDepths() {
    SortBuildings(_buildings);
    for (int i = 0; i < _buildings.Count; i++) {
      _buildings[i].SetDepth(i, _buildings.Count - 1);
    }
  }

  public void SortBuildings(List<Building> buildings) {
    buildings.Sort(_comparer);
  }

  /// <summary>
  /// Linear search for the first prefab equal to the argument. It returns -1 when there is none,
  /// and the loop condition stops at the first match.
  /// </summary>
  private int GetBuildingIndex(Building buildingPrefab) {
    int index = -1;
    for (int i = 0; i < buildingPrefabs.Length && index < 0; i++) {
      if (buildingPrefabs[i] == buildingPrefab) {
        index = i;
      }
    }
    return index;
  }

  public void BanBuilding(Building buildingPrefab) {
    int index = GetBuildingIndex(buildingPrefab);
    if (index >= 0) {
      _buildingSelector.MultiplyWeight(index, 0f);
    }
  }

  public bool IsBanned(Building buildingPrefab) {
    int index = GetBuildingIndex(buildingPrefab);
    // Prefabs that are not in buildingPrefabs are never reported as banned.
    return index >= 0 && _buildingSelector.GetWeight(index) <= 0f;
  }

  public void DebugDestroyStructure() {
    bool killedStructure = false;
    // Walks from the last registered structure backwards and stops after the first one that is
    // destroyed.
    for (int i = _structures.Count - 1; i >= 0 && !killedStructure; i--) {
      if (DebugDestroy(_structures[i])) {
        killedStructure = true;
      }
    }
  }

  private bool DebugDestroy(BaseStructure structure) {
    bool killedStructure = false;
    ITarget target;
    if (structure is Building) {
      // A Building is itself the target. Other structures look up a target on their game object,
      // and that lookup may yield null.
      target = (Building)structure;
    } else {
      target = structure.gameObject.GetTarget();
    }
    if (target != null && target.GetHealth() > 0) {
      // Damage equal to the current health, dealt by the Environment faction.
      var debugDamage = new ActualDamage(target.GetHealth(), AttackRangeType.Explosion);
      DamageUtils.FactionHurt(FactionEnum.Environment, target, debugDamage, Vector2.zero, true, true, false);
      killedStructure = true;
    }
    return killedStructure;
  }
}
