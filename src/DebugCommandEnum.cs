/// <summary>
/// Debug commands, from ending a stage to unlocking or clearing achievements.
/// </summary>
public enum DebugCommandEnum {
    EndStage,
    ResetDebugState,
    ConquerWorld,
    SpawnSpaceship,
    Toggle3DCamera,
    VibrationTest,
    ResetModuleCooldowns,
    UnlockAllShortcuts,
    UnlockAllAchievements,
    ClearAllAchievements
}
