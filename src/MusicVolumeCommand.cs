/// <summary>
/// Music volume slider. It starts at the saved preference and, on each change the base accepts,
/// stores the new magnitude and has the music manager apply it.
/// </summary>
public class MusicVolumeCommand : SliderCommand
{
    private MusicManager _musicManager;

    public MusicVolumeCommand()
        : base(0, GameConstants.SliderMax, 1)
    {
        SetMagnitude(Managers.Preferences.GetMusicVolume());
        _musicManager = Managers.Music;
    }

    public override string GetName()
    {
        return MenuStrings.MusicVolumeOption;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.MusicVolumeDescription;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        CommandResultEnum result = base.Cycle(direction);
        // A failed cycle saves nothing and leaves the playing volume unchanged.
        if (result != CommandResultEnum.Fail)
        {
            Managers.Preferences.SetMusicVolume(GetMagnitude());
            _musicManager.UpdateMusicVolume();
        }
        return result;
    }
}
