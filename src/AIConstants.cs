/// <summary>
/// Timing and distance thresholds for AI decisions, in seconds and world units.
/// </summary>
public static class AIConstants {
    public const float RepriorizeInterval = 0.5f;
    public const float ReactionDelay = 0.3f;
    public const float MinMovementStartDistance = 0.5f; //<--- no return al target
    public const float ArrivalDistance_Strict = 0.5f;
    /// <summary>
    /// The lenient distance is larger than the strict one, so a unit that has arrived does not
    /// toggle in and out of the arrival state.
    /// </summary>
    public const float ArrivalDistance_Lenient = 0.8f; //<--- no flickering alrededor del target
    public const float MinTurnDistance = 1f;

}
