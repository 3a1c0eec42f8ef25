/// <summary>
/// SpawnManager runs the spawners phase by phase in this order: ground first, then what stands on it, the
/// consolidation of spawned sprites after everything is placed, and the objective-dependant ones after the intro.
/// </summary>
public enum SpawnOrderEnum {
    Terrain,
    Building,
    Default,
    Enemy,
    GunRelay,
    Player,
    Consolidation,
    PostSpawn,
    ObjectiveDependant
}
