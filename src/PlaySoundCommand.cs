using UnityEngine;

/// <summary>
/// Sound-test entry that plays one clip through the UI audio manager when chosen, labelled with the
/// supplied name.
/// </summary>
public class PlaySoundCommand : BaseCommand
{
    private AudioManager _audioManager;
    private AudioClip _sound;
    private string _soundName;

    public PlaySoundCommand(string soundName, AudioClip sound) 
    {
        _audioManager = Managers.Audio;

        _soundName = soundName;
        _sound = sound;

        Refresh();
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _audioManager.PlayUI(_sound, false, true);
        return CommandResultEnum.None;
    }

    public override string GetName()
    {
        return _soundName;
    }

    public override string GetDescription(int playerSlot)
    {
        return "Play " + _soundName;
    }

    public override bool ProcessVerticalMovement(int playerSlot, int vertical)
    {
        // Moving up or down off this option stops its clip first, so a sound does not keep playing
        // once the selection leaves.
        _audioManager.StopUI(_sound);
        return base.ProcessVerticalMovement(playerSlot, vertical);
    }
}
