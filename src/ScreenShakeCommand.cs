/// <summary>
/// Slider option for screen shake strength that starts from the stored preference. On every step
/// that changes the value, it saves the value, makes the camera pick up the new factor and plays a
/// menu shake so the player can feel the change.
/// </summary>
public class ScreenShakeCommand : SliderCommand
{
    private CameraManager _cameraManager;

    public ScreenShakeCommand()
        : base()
    {
        SetMagnitude(Managers.Preferences.GetScreenShakeSliderValue());
        _cameraManager = Managers.Camera;
    }

    public override string GetName()
    {
        return MenuStrings.ScreenShakeOption;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.ScreenShakeDescription;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        var result = base.Cycle(direction);

        if (result != CommandResultEnum.Fail)
        {
            Managers.Preferences.SetScreenShakeSliderValue(GetMagnitude());
            _cameraManager.UpdateScreenShakeFactor();

            _cameraManager.MenuScreenShake(1.0f);
        }

        return result;
    }
}
