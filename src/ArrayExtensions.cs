/// <summary>
/// Array helpers that accept null.
/// </summary>
public static class ArrayExtensions
{
    /// <summary>
    /// 0 for a null array.
    /// </summary>
    public static int SafeLength(this System.Array array)
    {
        return array == null ? 0 : array.Length;
    }
}
