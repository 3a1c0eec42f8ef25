/// <summary>
/// A menu toggle for vertical sync that flips the screen manager's setting on each cycle, ignoring
/// direction. Only after the setting changes does it call OnVSyncChanged on the frame-cap command
/// it was built with, so that call sees the new VSync state.
/// </summary>
public class EnableVSyncCommand : CycleCommand
{
    private ScreenManager _screenManager;
    private CapFPSCommand _capFPSCommand;

    public EnableVSyncCommand(CapFPSCommand capFPSCommand)
    {
        _screenManager = Managers.Screen;
        _capFPSCommand = capFPSCommand;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        bool shouldEnableVSync = !_screenManager.IsVSyncEnabled();
        _screenManager.SetVSyncEnabled(shouldEnableVSync);
        _capFPSCommand.OnVSyncChanged();
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.VSyncOption;
    }

    public override string GetSelectedOption()
    {
        return _screenManager.IsVSyncEnabled() ? MenuStrings.On : MenuStrings.Off;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.VSyncDescription;
    }
}
