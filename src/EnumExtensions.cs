using System;

/// <summary>
/// Cycling through the values of any enum in the order Enum.GetValues gives them, wrapping round at both ends.
/// Names that share a number count once.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// Moves step values forwards (or backwards when negative): with values A, B, C, C.Skip(1) is A and
    /// A.Skip(-1) is C. A value that is not declared starts from the first one.
    /// </summary>
    public static T Skip<T>(this T value, int step) where T : struct, Enum
    {
        T[] values = GetDistinctValues<T>();
        int index = Array.IndexOf(values, value);
        if (index < 0)
        {
            index = 0;
        }
        return values[(index + step).Loop(values.Length)];
    }

    public static T Next<T>(this T value) where T : struct, Enum
    {
        return value.Skip(1);
    }

    public static T Prev<T>(this T value) where T : struct, Enum
    {
        return value.Skip(-1);
    }

    private static T[] GetDistinctValues<T>() where T : struct, Enum
    {
        T[] values = (T[])Enum.GetValues(typeof(T));
        int count = 0;
        for (int i = 0; i < values.Length; i++)
        {
            // GetValues is sorted, so names sharing a number are next to each other.
            if (count == 0 || !values[i].Equals(values[count - 1]))
            {
                values[count++] = values[i];
            }
        }
        Array.Resize(ref values, count);
        return values;
    }
}
