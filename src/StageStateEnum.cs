public enum StageStateEnum {
    Normal,
    Fleeing,
    Exploding,
    Destroyed,
    // The states that a stage's end hands back to the map (GameFlowManager.OnSceneEnded): a won stage
    // explodes on the map's return, a failed one flees (MapSceneManager.MapReturnCoroutine).
    Easy = Exploding,
    ExtraEasy = Fleeing
}
