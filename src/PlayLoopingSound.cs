using UnityEngine;

// Starts playing a sound on this object until the same sound is played elsewhere or this object is  deactivated
public class PlayLoopingSound : SafeBehaviour
{
    // Sound effect to play
    public AudioClip sound;

    // Whether the main camera plays the sound instead of this object
    public bool playFromCamera = false;

    private AudioManager _audioManager;
    private GameObject _origin;

    // == Initialization ==

    // Initializes component values
    protected override void Initialize()
    {
        base.Initialize();

        // Get components
        _audioManager = Managers.Audio;

        // Derive sound origin
        _origin = playFromCamera ? Managers.Camera.mainCamera.gameObject : gameObject;
    }


    // == Events ==

    // Called when the component is enabled
    void OnEnable()
    {
        // Start playback
        _audioManager.Play(sound, _origin, true);
    }

    // Called when the component is disabled
    void OnDisable()
    {
        // Stop any instance of this sound playing
        _audioManager.Stop(sound, _origin);
    }
}
