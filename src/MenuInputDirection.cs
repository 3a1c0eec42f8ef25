/*
 * Turns a held direction into discrete steps. A new non-zero value fires at once, holding it fires
 * again after 0.5 s and then every 0.1 s, and every other call yields 0. Update must be called
 * each frame with the raw value, and GetValue reads the result. Using unscaled time keeps repeats
 * working while time scale is zero.
 */
using UnityEngine;

public class MenuInputDirection
{
    private const float InitialRepeatTime = 0.5f;
    private const float SubsequentRepeatTime = 0.1f;

    public int GetValue()
    {
        return _value;
    }

    public void Update(int currentValue)
    {
        if (currentValue == 0)
        {
            _value = 0;
        }
        else if (_lastValue != currentValue)
        {
            _value = currentValue;
            _nextLastValueClear = Time.unscaledTime + InitialRepeatTime;
        }
        else if (Time.unscaledTime > _nextLastValueClear)
        {
            _value = currentValue;
            _nextLastValueClear = Time.unscaledTime + SubsequentRepeatTime;
        }
        else
        {
            _value = 0;
        }

        _lastValue = currentValue;
    }

    private int _value;
    private int _lastValue;
    private float _nextLastValueClear;
}
