/// <summary>
/// A menu toggle for music. Cycling reads the music preference and passes its inverse to the music
/// manager, and the On or Off text is read back from the preference.
/// </summary>
public class EnableMusicCommand : CycleCommand
{

    protected override CommandResultEnum Cycle(int direction)
    {
        Managers.Music.EnableMusic(!Managers.Preferences.IsMusicEnabled());
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.MusicOption;
    }

    public override string GetSelectedOption()
    {
        return Managers.Preferences.IsMusicEnabled() ? MenuStrings.On : MenuStrings.Off;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.MusicDescription;
    }
}
