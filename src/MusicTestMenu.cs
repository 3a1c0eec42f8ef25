/*
 * Shows a scrolling list with one option per soundtrack clip, followed by a back option. For each
 * entry, its default track, if any, is added with WorldType.Undefined, then one option per
 * world-specific track. Entering the menu saves the current playlist and playback position and
 * stops the music. Exiting replays from that saved state before the base exit runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicTestMenu : ScrollingMenu
{
    public BaseMenuOption optionPrefab;

    private MusicManager _musicManager;

    private List<MusicType> _originalPlaylist = new List<MusicType>();
    private float _originalPosition;

    protected override void Initialize()
    {
        base.Initialize();

        _musicManager = Managers.Music;

        for (var i = 0; i < _musicManager.soundtrack.Length; i++)
        {
            var trackInfo = _musicManager.soundtrack[i];

            // Entries without a default track still add their per-world tracks.
            if (trackInfo.defaultTrack != null)
                AddTrack(trackInfo.music, WorldType.Undefined, trackInfo.defaultTrack);

            for (var j = 0; j < trackInfo.tracksByWorld.Length; j++)
                AddTrack(trackInfo.music, trackInfo.tracksByWorld[j].world, trackInfo.tracksByWorld[j].track);
        }

        AddBackOption(optionPrefab);
    }


    private void AddTrack(MusicType musicType, WorldType worldType, AudioClip track)
    {
        this.AddOptionFromPrefab<BaseMenuOption>(optionPrefab, new PlayMusicTrackCommand(musicType, worldType, track));
    }

    public override void TransitionFrom(BaseMenu previousMenu)
    {
        base.TransitionFrom(previousMenu);

        // The saved list is cleared first so that entering again replaces the earlier copy rather
        // than appending to it.
        _originalPlaylist.Clear();
        _originalPlaylist.AddRange(_musicManager.GetPlaylist());
        _originalPosition = _musicManager.GetMusicPosition();

        _musicManager.StopMusic();
    }
    public override CommandResultEnum Exit(int playerSlot)
    {
        _musicManager.PlaySequential(_originalPlaylist, _originalPosition, true);

        return base.Exit(playerSlot);
    }
    public override MenuTypeEnum GetMenuType() { return MenuTypeEnum.MusicTest; }
}
