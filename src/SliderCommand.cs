/*
 * Base for slider options that hold an integer magnitude between a minimum and a maximum, moved by
 * a fixed step. Horizontal input and confirm both go through the virtual Cycle, which subclasses
 * extend to save and apply the new value.
 */
using UnityEngine;

public abstract class SliderCommand : BaseCommand
{
    private HapticsManager _hapticsManager;
    private int _magnitude;

    private int _min;
    private int _max;
    private int _step;

    public SliderCommand(int min = 0, int max = GameConstants.SliderMax, int step = 1) 
        : base()
    {
        _min = min;
        _max = max;
        _step = step;
        _hapticsManager = Managers.Haptics;
    }

    public int GetMagnitude()
    {
        return _magnitude;
    }

    public void SetMagnitude(int magnitude)
    {
        _magnitude = magnitude;
    }

    public override bool ProcessHorizontalMovement(int playerSlot, int horizontal)
    {
        if (horizontal != 0)
        {
            var result = Cycle(horizontal);
            _option.Refresh();
            _hapticsManager.OnMenuCommand(result, playerSlot);
        }

        // Horizontal input is always reported as handled, even when it was zero or the slider was
        // already at a limit.
        return true;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        // Confirm only steps upward, so at the maximum it returns Fail.
        var result = Cycle(1);
        _option.Refresh();
        return result;
    }

    protected virtual CommandResultEnum Cycle(int direction)
    {
        var result = CommandResultEnum.Ok;

        if (direction < 0 && _magnitude > _min)
        {
            // The value is clamped to the limits. With min 0, max 10, step 3 and magnitude 9, a
            // step up gives Min(10, 12) = 10, and a further step up returns Fail with no change.
            _magnitude = Mathf.Max(_min, _magnitude - _step);
        }
        else if (direction > 0 && _magnitude < _max)
        {
            _magnitude = Mathf.Min(_max, _magnitude + _step);
        }
        else
        {
            result = CommandResultEnum.Fail;
        }

        return result;
    }
}
