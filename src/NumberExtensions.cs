/*
 * Integer and float helpers for sign tests, clamping, wrap-around, step rounding, shrinking toward
 * zero, conditional negation and random rounding. They are used by the vector and transform
 * extensions.
 */
using UnityEngine;

public static class NumberExtensions
{
    /// <summary>
    /// Floats closer to zero than this count as zero in Sign(float).
    /// </summary>
    private const float ZeroThreshold = 0.01f;

    public static int Abs(this int value)
    {
        return Mathf.Abs(value);
    }

    public static float Abs(this float value)
    {
        return Mathf.Abs(value);
    }

    public static int Sign(this int value)
    {
        if (value == 0)
            return 0;
        if (value < 0)
            return -1;
        return 1;
    }

    public static int Sign(this float value)
    {
        // For example, 0.005 gives 0, −0.02 gives −1 and 0.3 gives 1.
        if (Mathf.Abs(value) < ZeroThreshold)
            return 0;
        if (value < 0)
            return -1;
        return 1;
    }

    public static bool SameSign(this float value, float other)
    {
        // The product test counts 0 as sharing a sign with any value.
        return value * other >= 0f ;
    }

    public static float Cap(this float value, float min, float max)
    {
        // The lower bound is applied first, so if min > max the result is max.
        return Mathf.Min(max, Mathf.Max(min, value));
    }

    public static int Cap(this int value, int min, int max)
    {
        return Mathf.Min(max, Mathf.Max(min, value));
    }

    public static bool Between(this float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    public static bool Between(this int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    /// <summary>
    /// Negative values are raised by whole caps before taking the remainder. For example, −7 looped
    /// by 5 becomes −2, then 3, and 3 % 5 = 3. The cap must be positive.
    /// </summary>
    public static int Loop(this int value, int cap)
    {
        while (value < 0)
        {
            value += cap;
        }
        return value % cap;
    }

    /// <summary>
    /// For example, 4 cycled by 2 places with a cap of 5 gives 6, which loops to 1.
    /// </summary>
    public static int Cycle(this int value, int places, int cap)
    {
        return (value + places).Loop(cap);
    }

    public static float Loop(this float value, float cap)
    {
        while (value < 0f)
        {
            value += cap;
        }
        return value % cap;
    }

    /// <summary>
    /// Wraps into [min, max) by shifting to zero, looping and shifting back. For example, 190 in
    /// [−180, 180) becomes 370, loops to 10 and returns −170.
    /// </summary>
    public static float Loop(this float value, float minValue, float maxValue)
    {
        value -= minValue;
        value = value.Loop(maxValue - minValue);
        value += minValue;
        return value;
    }

    public static int RoundToStep(this int value, int step)
    {
        return ((float) value).RoundToStep(step);
    }

    public static int RoundToStep(this float value, int step)
    {
        // Mathf.RoundToInt rounds halves to even. With a step of 5, 7.5 (ratio 1.5) gives 10, and
        // 12.5 (ratio 2.5) also gives 10.
        return Mathf.RoundToInt(value / step) * step;
    }

    public static float RoundToStep(this float value, float step)
    {
        return Mathf.RoundToInt(value / step) * step;
    }

    public static int CeilToStep(this int value, int step)
    {
        return ((float) value).CeilToStep(step);
    }

    public static int CeilToStep(this float value, int step)
    {
        // For example, 11 with a step of 5 gives a ratio of 2.2, which ceils to 3, so the result
        // is 15.
        return Mathf.CeilToInt(value / step) * step;
    }

    /// <summary>
    /// Moves the value toward zero by |substract| and stops at zero. For example, −7 minus 2 gives
    /// −5, and −3 minus 5 gives 0.
    /// </summary>
    public static float SubstractIgnoreSign(this float value, float substract)
    {
        substract = Mathf.Abs(substract);
        if (Mathf.Abs(value) <= substract)
            return 0;
        if (value > 0)
            return value - substract;
        return value + substract;
    }

    public static float FlipIfNeeded(this float value, bool flip)
    {
        return flip ? -value : value;
    }

    public static int FlipIfNeeded(this int value, bool flip)
    {
        return flip ? -value : value;
    }

    /// <summary>
    /// Rounds up with a probability equal to the fractional part. For example, 2.3 gives 3 about
    /// 30% of the time and 2 otherwise; −1.25 floors to −2 and gives −1 about 75% of the time.
    /// </summary>
    public static int RandomizeToInt(this float source)
    {
        int result = Mathf.FloorToInt(source);
        source -= result;
        if (Random.value < source)
            result++;
        return result;
    }
}
