/// <summary>
/// A menu toggle for showing the longest frame time. Cycling ignores direction and inverts the
/// stored preference, and the displayed option is On or Off according to that preference's current
/// value.
/// </summary>
public class EnableLongestFrameTimeDisplayCommand : CycleCommand
{

    protected override CommandResultEnum Cycle(int direction)
    {
        Managers.Preferences.EnableLongestFrameTimeDisplay(!Managers.Preferences.IsLongestFrameTimeDisplayEnabled());
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.LongestFrameTimeDisplayOption;
    }

    public override string GetSelectedOption()
    {
        return Managers.Preferences.IsLongestFrameTimeDisplayEnabled() ? MenuStrings.On : MenuStrings.Off;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.LongestFrameTimeDisplayDescription;
    }
}
