/// <summary>
/// Shortcuts for DualDirection values.
/// </summary>
public static class DualDirectionExtensions
{
    /// <summary>
    /// See DirectionUtils.DualDirectionIncludesDirection (Back is left, Forward is right).
    /// </summary>
    public static bool IncludesDirection(this DualDirection dualDirection, Direction direction)
    {
        return DirectionUtils.DualDirectionIncludesDirection(dualDirection, direction);
    }
}
