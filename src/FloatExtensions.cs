/// <summary>
/// Float helpers beside NumberExtensions.
/// </summary>
public static class FloatExtensions
{
    /// <summary>
    /// Caps the value between 0 and 1.
    /// </summary>
    public static float Cap01(this float value)
    {
        return value.Cap(0f, 1f);
    }
}
