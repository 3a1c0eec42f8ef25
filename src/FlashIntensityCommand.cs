/*
 * A slider for flash intensity, from 0 to 10 in steps of 1, starting at the stored preference.
 * Each cycle that does not fail stores the new value and plays a 0.1-second, half-transparent
 * white full-screen flash as a preview.
 */
using UnityEngine;

public class FlashIntensityCommand : SliderCommand
{
    private const float TestFlashDuration = 0.1f;
    private static readonly Color TestFlashColor = new Color(1, 1, 1, 0.5f);

    private CanvasManager _canvasManager;
    public FlashIntensityCommand() : base(min: 0, max: 10, step: 1)
    {
        SetMagnitude(Managers.Preferences.GetFlashIntensitySliderValue());
        _canvasManager = Managers.Canvas;
    }

    public override string GetName()
    {
        return MenuStrings.FlashIntensityOption;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.FlashIntensityDescription;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        CommandResultEnum result = base.Cycle(direction);

        // When the base slider returns Fail, both saving and the preview flash are skipped.
        if (result != CommandResultEnum.Fail)
        {
            Managers.Preferences.SetFlashIntensitySliderValue(GetMagnitude());
            _canvasManager.CycleFullScreenFilter(TestFlashColor, TestFlashDuration, true);
        }

        return result;
    }
}
