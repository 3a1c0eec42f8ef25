/// <summary>
/// Additive difficulty contributions.
/// </summary>
public static class DifficultyConstants {
    public const float DifficultyPerWorldTier = 0.2f;
    public const float DifficultyPerTurn = 0.001f;
    /// <summary>
    /// Caps the total that turns can add. With 0.001 per turn, the cap is reached on the 50th
    /// turn.
    /// </summary>
    public const float MaxDifficultyContributionFromTurns = 0.05f;
    public const float ExtraDiffPerPlayer = 0.3f;
}
