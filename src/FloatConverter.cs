/// <summary>
/// Maps a float linearly as constant + value × ratio, then passes the result through
/// NumberExtensions.Cap with bounds that default to the full float range.
/// </summary>
public class FloatConverter
{
    private float _constant;
    private float _minOutput;
    private float _maxOutput;
    private float _ratio = 1f;

    public FloatConverter(float ratio, float constant = 0f, float minOutput = float.MinValue, float maxOutput = float.MaxValue)
    {
        _ratio = ratio;
        _constant = constant;
        _minOutput = minOutput;
        _maxOutput = maxOutput;
    }

    public float Convert(float value)
    {
        return NumberExtensions.Cap(_constant + value * _ratio, _minOutput, _maxOutput);
    }
}
