/// <summary>
/// AIMovement.GetMovementState relies on Stopped < Braking < Accelerating.
/// </summary>
public enum MovementStateEnum {
    Stopped,
    Braking,
    Accelerating
}
