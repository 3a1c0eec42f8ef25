/*
 * Sound-test entry for one music track. Once unlocked, choosing it toggles the track on and off;
 * while locked it shows a masked name and the locked description. The unlock state is read from
 * the save in Refresh, which the constructor calls, and it keeps that value until the next
 * refresh. The clip name is split on " - " to get the author and original title.
 */
using System;
using UnityEngine;

public class PlayMusicTrackCommand : BaseCommand
{
    private MusicManager _musicManager;
    private bool _unlocked;

    private MusicType _musicType;
    private WorldType _worldType;
    private AudioClip _track;

    private string _author;
    private string _originalName;

    public PlayMusicTrackCommand(MusicType musicType, WorldType worldType, AudioClip track)
    {
        _musicManager = Managers.Music;

        _musicType = musicType;
        _worldType = worldType;
        _track = track;

        string[] clipNameInfo = _track.name.Split(Delimiters, StringSplitOptions.RemoveEmptyEntries);
        // The clip name needs at least four parts. "W - X - Y - Z" gives author "Y" and original
        // name "Z"; fewer parts throw IndexOutOfRangeException.
        _author = clipNameInfo[2];
        _originalName = clipNameInfo[3];

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        _unlocked = Managers.Save.IsMusicUnlocked(_musicType, _worldType);
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CommandResultEnum result;
        if (_unlocked == true)
        {
            // Choosing the track that is playing stops it. Otherwise playback starts by music and
            // world type rather than by the clip itself. The option is then refreshed so its play
            // or stop description updates.
            if (_musicManager.IsPlaying(_track) == true)
            {
                _musicManager.StopMusic();
                result = CommandResultEnum.None;
            }
            else
            {
                _musicManager.PlayMusic(_musicType, true, 0f, true, true, _worldType);
                result = CommandResultEnum.None;
            }
            RefreshOption();
        }
        else
        {
            result = CommandResultEnum.Fail;
        }
        return result;
    }

    public override string GetName()
    {
        string name;
        if (_unlocked == true)
        {
            name = MenuStrings.MusicTypeNames[_musicType];
            if (_worldType != WorldType.None)
            {
                name += string.Format(" ({0})", MenuStrings.WorldTypeNames[_worldType]);
            }
        }
        else
        {
            name = "[disable]???[/disable]";
        }
        return name;
    }

    public override string GetDescription(int playerSlot)
    {
        string description;
        if (_unlocked == true)
        {
            description = _musicManager.IsPlaying(_track) == true ? MenuStrings.MusicTrackDescription_Stop : MenuStrings.MusicTrackDescription_Play;
        }
        else
        {
            description = MenuStrings.MusicTrackDescription_Locked;
        }
        return description;
    }

    private static readonly string[] Delimiters = new string[]
    {
        " - "
    };
}
