/*
 * Maps a float linearly as constant + value × ratio, rounds with Mathf.RoundToInt, and only then
 * applies Cap with integer bounds. For example, ratio 2, constant 1 and value 3.2 give 7.4, which
 * rounds to 7.
 */
using UnityEngine;

public class IntConverter
{
    private float _constant;
    private int _minOutput;
    private int _maxOutput;
    private float _ratio = 1f;

    public IntConverter(float ratio, float constant = 0f, int minOutput = int.MinValue, int maxOutput = int.MaxValue)
    {
        _ratio = ratio;
        _constant = constant;
        _minOutput = minOutput;
        _maxOutput = maxOutput;
    }

    public int Convert(float value)
    {
        return Mathf.RoundToInt(_constant + value * _ratio).Cap(_minOutput, _maxOutput);
    }
}
