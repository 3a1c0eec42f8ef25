/// <summary>
/// Unity stores enum fields as ints, so add new causes at the end.
/// </summary>
public enum MapMovementCauseEnum {
    PlayerMovement,
    ReturnToMap,
    DebugSkipTurn
}
