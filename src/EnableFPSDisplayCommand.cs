/// <summary>
/// A menu toggle for the FPS display. Any cycle input, in either direction, inverts the stored
/// preference, and the option text reads On or Off from it.
/// </summary>
public class EnableFPSDisplayCommand : CycleCommand
{

    protected override CommandResultEnum Cycle(int direction)
    {
        Managers.Preferences.EnableFPSDisplay(!Managers.Preferences.IsFPSDisplayEnabled());
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.FPSDisplayOption;
    }

    public override string GetSelectedOption()
    {
        return Managers.Preferences.IsFPSDisplayEnabled() ? MenuStrings.On : MenuStrings.Off;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.FPSDisplayDescription;
    }
}
