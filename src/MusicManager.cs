using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Manager to play music and control it's looping, switching etc.
/// </summary>
public class MusicManager : BasePersistentManager
{
    /// <summary>
    /// Tracks for a specific world
    /// </summary>
    [System.Serializable]
    public class WorldTrack
    {
        public WorldType world;
        public AudioClip track;
    }

    /// <summary>
    /// Tracks for all worlds of a given music type
    /// </summary>
    [System.Serializable]
    public class MusicTypeTracks
    {
        public MusicType music;
        public AudioClip defaultTrack;
        [ArrayElementTitleAttribute("world")]
        public WorldTrack[] tracksByWorld;
    }

    /// <summary>
    /// The soundtrack of the entire game.
    /// </summary>
    [Tooltip("The soundtrack of the entire game.")]
    [ArrayElementTitleAttribute("music")]
    public MusicTypeTracks[] soundtrack;

    /// <summary>
    /// The audioSource used to play music.
    /// </summary>
    [Tooltip("The audioSource used to play music.")]
    public MusicAudioSource audioSource;

    private Coroutine _playSequentialCoroutine = null;
    private List<MusicType> _playlist = new List<MusicType>();

    /// <summary>
    /// Play a (optionally, looping) background track
    /// </summary>
    public AudioClip PlayMusic(MusicType music, bool loop=true, float startPosition=0, bool fromMusicTest = false, bool updatePlaylist = true, WorldType worldType = WorldType.Undefined)
    {
        // Sequential playback passes false so its own remaining playlist is not replaced.
        if(updatePlaylist)
        {
            if (_playSequentialCoroutine != null)
            {
                StopCoroutine(_playSequentialCoroutine);
                _playSequentialCoroutine = null;
            }
            _playlist.Clear();
            _playlist.Add(music);
        }

        // Undefined means the current world.
        if (worldType == WorldType.Undefined)
        {
            // Get proper soundtrack by current world
            worldType = Managers.World.GetWorldInfo().worldType;
        }

        // aquire the file path following rules for entire music type
        MusicTypeTracks tracks = null;
        // The first matching soundtrack entry wins; an unknown music type leaves it null, and
        // SelectTrack then throws.
        for (int i=0; i<soundtrack.Length && tracks == null; ++i)
        {
            if (soundtrack[i].music == music)
            {
                tracks = soundtrack[i];
            }
        }

        // From tracks (music type) select the specific analogous track
        // for the current world/planet (or set of planets).
        var track = SelectTrack(tracks, worldType);

        // Make sure the user interface and the save system can register that the track has been played
        if (!fromMusicTest)
            UnlockTrack(tracks, music, worldType);

        // Cause the play to happen
        PlayTrack(track, loop, startPosition, fromMusicTest);

        return track;
    }

    /// <summary>
    /// Play a sequential set of music types (can't be arbitrary type, must be in specific order)
    /// </summary>
    public void PlaySequential(List<MusicType> playList, float startPosition=0f, bool loopLast=true)
    {
        StopMusic();
        _playlist.Clear();
        _playlist.AddRange(playList);
        _playSequentialCoroutine = StartCoroutine(PlaySequentialCoroutine(startPosition, loopLast));
    }

    /// <summary>
    /// Routine implementation to play music sequentially
    /// </summary>
    private IEnumerator PlaySequentialCoroutine(float startPosition=0f, bool loopLast=true)
    {
        // All but the last entry play once without looping, each waited for by its clip length.
        while (_playlist.Count > 1)
        {
            AudioClip clip = PlayMusic(_playlist[0], false, startPosition, false, false);

            if (clip != null)
            {
                // The wait is shortened by the start offset so the next track begins when the
                // first ends.
                yield return new WaitForSeconds(clip.length - startPosition);
            }

            _playlist.RemoveAt(0);

            // first track only uses the start position argument
            startPosition = 0;
        }

        // The last entry plays on its own and loops when loopLast is set.
        if (_playlist.Count > 0)
            PlayMusic(_playlist[0], loopLast, startPosition, false, false);

        // Cleared so StopMusic and EnableMusic do not stop a finished routine.
        _playSequentialCoroutine = null;
    }

    /// <summary>
    /// End all music and clean up sequential playing if necessary
    /// </summary>
    public void StopMusic()
    {
        if (_playSequentialCoroutine != null)
        {
            StopCoroutine(_playSequentialCoroutine);
            _playSequentialCoroutine = null;
        }

        audioSource.SetPlaying(false);
    }

    /// <summary>
    /// Check if a specific clip is playing
    /// </summary>
    public bool IsPlaying(MusicType music)
    {
        // Compares against the playlist head, which sequential playback advances as it goes.
        return audioSource.IsPlaying() && _playlist.Count > 0 && _playlist[0] == music;
    }

    /// <summary>
    /// Cause the change of an actual track to play
    /// </summary>
    private void PlayTrack(AudioClip clip, bool loop=true, float startPosition=0, bool fromMusicTest = false)
    {
        // Everything below needs the manager started
        EnsureInitialized();

        audioSource.SetClip(clip);
        audioSource.SetLoop(loop);

        // Music test playback ignores the music preference.
        bool play = fromMusicTest || Managers.Preferences.IsMusicEnabled();

        audioSource.SetPlaying(play, startPosition);
    }

    /// <summary>
    /// Getter for current playlist
    /// </summary>
    public List<MusicType> GetPlaylist()
    {
        return _playlist;
    }

    /// <summary>
    /// Check if a specific clip is playing
    /// </summary>
    public bool IsPlaying(AudioClip clip)
    {
        return GetTrack() == clip;
    }

    /// <summary>
    /// get the exact clip that is currently playing
    /// </summary>
    public AudioClip GetTrack()
    {
        if (!audioSource.IsPlaying())
            return null;
        else return audioSource.GetClip();
    }

    /// <summary>
    /// Getter for the audio source's position within the clip
    /// </summary>
    public float GetMusicPosition()
    {
        return audioSource.GetMusicPosition();
    }

    /// <summary>
    /// Enable or disable music and restart the current playlist
    /// </summary>
    public void EnableMusic(bool enable)
    {
        Managers.Preferences.EnableMusic(enable);

        // restart sequential playback
        //
        if (_playSequentialCoroutine != null)
            StopCoroutine(_playSequentialCoroutine);

        // Restarts from the current playlist at position zero, so a disabled preference stops
        // sound and enabling starts it again from the beginning.
        _playSequentialCoroutine = StartCoroutine(PlaySequentialCoroutine());
    }

    /// <summary>
    /// Apply the current music volume to the audio source
    /// </summary>
    public void UpdateMusicVolume()
    {
        audioSource.UpdateMusicVolume();
    }


    /// <summary>
    /// Select the track for the given world, or the default track
    /// </summary>
    AudioClip SelectTrack(MusicTypeTracks tracks, WorldType worldType)
    {
        AudioClip result = null;
        for (int i=0; i<tracks.tracksByWorld.Length && result == null; ++i)
        {
            if (tracks.tracksByWorld[i].world == worldType)
            {
                result = tracks.tracksByWorld[i].track;
            }
        }

        // Worlds without their own track use the default track, which may itself be null.
        if (result == null)
            result = tracks.defaultTrack;

        return result;
    }

    /// <summary>
    /// Save that the track has been heard
    /// </summary>
    void UnlockTrack(MusicTypeTracks tracks, MusicType music, WorldType worldType)
    {
        // Find in case actual or substitute worldType was applicable to track
        WorldType trackWorld = WorldType.Undefined;
        // Saved as Undefined when the world has no dedicated track, so the default track is
        // unlocked.
        for (int i = 0; i < tracks.tracksByWorld.Length && trackWorld == WorldType.Undefined; ++i)
        {
            if (tracks.tracksByWorld[i].world == worldType)
            {
                trackWorld = worldType;
            }
        }


        // The locations to save in order to unlock in MusicSelectMenu
        Managers.Save.SetMusicUnlocked(music, trackWorld);
    }

}
