using UnityEngine;

// Manages playback of persistent music. Regular PoolAudioSource play limited-length audio, while this one
// controls looping background music.
public class MusicAudioSource : SafeBehaviour
{
    // Components
    private AudioSource _audioSource;

    private AudioClip _clip;
    
    
    // == Lifecycle ==

    // Gets components
    protected override void Initialize()
    {
        base.Initialize();

        // Get components
        _audioSource = GetComponent<AudioSource>();

        // This is meant exclusively for music
        _audioSource.loop = true;  // Music always loops
        // Music keeps playing through listener pauses.
        _audioSource.ignoreListenerPause = true;  // Music always plays during pauses
    }
    
    
    // == Behavior ==

    // Sets the current music clip
    public void SetClip(AudioClip clip)
    {
        EnsureInitialized();

        _audioSource.clip = clip;
    }

    // Gets the current music clip
    public AudioClip GetClip()
    {
        return _audioSource.clip;
    }

    // Toggles looping
    public void SetLoop(bool loop)
    {
        _audioSource.loop = loop;
    }

    // Checks if the current music is playing
    public bool IsPlaying()
    {
        return _audioSource.isPlaying;
    }

    // Plays the current music, optionally starting at an initial offset
    public void SetPlaying(bool playing, float startPosition = 0f)
    {
        if (!playing)
        {
            _audioSource.Stop();
            return;
        }

        // Calling play while music is already playing keeps its position; startPosition only
        // applies on a fresh start.
        if (!_audioSource.isPlaying)
        {
            UpdateMusicVolume();
            _audioSource.time = startPosition;
            _audioSource.Play();
        }
    }

    // Gets the music playback position
    public float GetMusicPosition()
    {
        return _audioSource.time;
    }
    
    // Updates the volume of the music according to preferences
    public void UpdateMusicVolume()
    {
        _audioSource.volume = Managers.Preferences.GetNormalizedMusicVolume();
    }
}
