using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Audio source element that existis in a pool.
public class PoolAudioSource : PoolObject
{
    // Audio constants
    private const float PlayUpdateInterval = 0.1f;
    private const float MinRandomPitch = 0.9f;
    private const float MaxRandomPitch = 1.05f;
    private const float MaxAudibleDistance = 30f;
    private const float FadeOutDuration = 0.1f;
    
    // Component
    private AudioSource _audioSource;
    private AudioManager _audioManager;
    private CameraManager _cameraManager;
    private PreferencesManager _preferencesManager;
    private Bounds _cameraBounds;

    // Keeping track of effect duration
    private GameObject _origin;  // Where the sound is being made (moving object, etc)
    private Coroutine _playCoroutine;

    // Persistence
    private bool _persistent;

    // Volume
    private float _volume;

    // Whether positional audio is enabled
    private bool _positionalAudio;

    // Original pitch before time scale
    private float _basePitch;


    // == Lifecycle =
    
    // Gets components
    protected override void Initialize()
    {
        base.Initialize();

        _audioManager = Managers.Audio;
        _cameraManager = Managers.Camera;
        _preferencesManager = Managers.Preferences;
        _audioSource = GetComponent<AudioSource>();
    }

    // Ditch the existing clip and origin
    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        // Pooled sources are reused, so leftover playback and origin are cleared on reuse.
        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
        _origin = null;
    }


    // Play a sound effect
    public void Play(AudioClip clip, GameObject origin, bool loop, bool persistent, float volume, 
        bool positionalAudio, bool ignorePause, bool randomizePitch, bool offsetStart)
    {
        // Set parameters
        _origin = origin;
        _persistent = persistent;
        _volume = volume;
        _positionalAudio = positionalAudio;

        // Set source values
        _audioSource.clip = clip;
        _audioSource.loop = loop;
        _audioSource.ignoreListenerPause = ignorePause;
        // A random offset makes repeated loops of the same clip start at different points.
        _audioSource.time = offsetStart ? RandomUtils.Range(0f, clip.length) : 0f;

        // Randomize pitch if desired
        SetPitch(randomizePitch ? RandomUtils.Range(MinRandomPitch, MaxRandomPitch) : 1f);

        // Play sound effect
        _audioSource.Play();

        // Manage playback duration
        _playCoroutine = StartCoroutine(PlayCoroutine());
    }

    // Updates the element as long as it is still playing
    private IEnumerator PlayCoroutine()
    {
        // Updates run on real time every 0.1 s so volume and position keep updating while time
        // scale is zero.
        var wait = new WaitForSecondsRealtime(PlayUpdateInterval);
        while (true)
        {
            // Move towards the origin
            MoveToOrigin();

            // Update appearance
            UpdateVolume();
            UpdatePan();
            UpdatePitch();

            yield return wait;

            // Check if sound effect stopped playing
            if (IsDonePlaying())
            {
                // Remove and go ready for the next one
                Remove(RemoveReasonEnum.TimeOut);
            }

            // Looping clips never finish on their own, so they are stopped once their origin is
            // gone.
            if (_audioSource.loop)
            {
                // The object that started the loop was destroyed
                if (!_origin.IsActive())
                {
                    Stop();
                }
            }

        }
    }

    // Stops playing the sound, fading out instead of stopping abruptly
    public void Stop()
    {
        // Stop updating
        if (_playCoroutine != null)
        {
            StopCoroutine(_playCoroutine);
            _playCoroutine = null;
        }
        
        // Fade out
        StartCoroutine(FadeOutCoroutine());
    }


    // Fades out the volume
    private IEnumerator FadeOutCoroutine()
    {
        var originalVolume = GetVolume();
        // Fades from the current volume to zero over 0.1 s of real time, then returns the source
        // to the pool.
        yield return TimeUtils.TransitionCoroutine_TimeStep((x) => SetVolume(originalVolume * (1f - x)),
            FadeOutDuration, true);
        
        Remove(RemoveReasonEnum.TimeOut);
    }
    

    // Updates the position of this audio source to track a moving object
    private void MoveToOrigin()
    {
        // An inactive origin leaves the sound where it last was; no origin places it at the world origin.
        if (_origin.IsActive())
        {
            SetPosition(_origin.GetPosition());
        }
        else if (ReferenceEquals(_origin, null))
        {
            SetPosition(Vector2.zero);
        }
    }


    // Shifts the source according to the camera position
    private void UpdatePan()
    {
        if (_positionalAudio)
        {
            // Offset from the camera centre in half-widths, e.g. 5 units right with extents 10
            // gives pan 0.5; values beyond the view clamp to ±1.
            var panStereo = GetPosition().x - _cameraBounds.center.x;
            panStereo /= _cameraBounds.extents.x;
            _audioSource.panStereo = panStereo.Cap(-1f, 1f);
        }
        else
        {
            _audioSource.panStereo = 0f;
        }
    }


    // Updates the volume
    public void UpdateVolume()
    {
        UpdateCameraBounds();

        var volume = _volume * _preferencesManager.GetNormalizedSoundEffectsVolume();

        // If positional audio is enabled, adjust volume according to distance from the camera
        if (_positionalAudio)
        {
            // Adjust volume according to distance from the camera bounds
            volume *= _cameraBounds.GetDistanceMultiplier(GetPosition(), MaxAudibleDistance);
        }

        // Cut volume if game is paused
        if (!_audioSource.ignoreListenerPause && Time.timeScale == 0f)
        {
            volume = 0f;
        }

        // Update volume of source according to distance traveled from it
        _audioSource.volume = volume;
    }

    // Update the camera bounds for the real time distance computation
    private void UpdateCameraBounds()
    {
        // Keeps the last known bounds when the camera is inactive.
        if (_cameraManager.IsActive())
        {
            _cameraBounds = _cameraManager.GetCameraBounds();
        }
    }
    
    // Checks if the audio source completed playback
    private bool IsDonePlaying()
    {
        // Done playing only if the audio source is not playing the clip
        var result = !_audioSource.isPlaying;

        // Second check if playing is interrupted prematurely, return to normal if time scale is 0
        result &= Time.timeScale > 0 || _audioSource.ignoreListenerPause;

        return result;
    }

    // Called when the component is disabled
    private void OnDisable()
    {
        // Disabling while playing is only expected when the scene closes; otherwise the source is
        // logged and returned to the pool.
        if (_audioSource.isPlaying && !GameFlowManager.IsSceneClosing())
        {
            Log.Err("Audio source disabled while still playing: " + _audioSource.clip);
            Remove(RemoveReasonEnum.Destroyed);
        }
    }


    // Adjusting playback based on conditions
    public override void Remove(RemoveReasonEnum reason)
    {
        // Stop playback gracefully
        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }

        // Unregister the persistent sound source if needed
        if (_persistent)
        {
            _audioManager.EnsurePersistentSourceRemoved(this);
        }

        // Complete removal
        base.Remove(reason);
    }
    

    // == Queries ==

    // Gets the current volume
    public float GetVolume()
    {
        return _volume;
    }

    // Changes the volume
    public void SetVolume(float volume)
    {
        _volume = volume;
        UpdateVolume();
    }

    // Changes the pitch relative to the time scale
    public void SetPitch(float pitch)
    {
        _basePitch = pitch;
        _audioSource.pitch = pitch;
        UpdatePitch();
    }

    // Adjusts pitch according to time scale
    private void UpdatePitch()
    {
        if (!_audioSource.ignoreListenerPause)
        {
            var timeMod = Time.timeScale;
            if (timeMod < 1f)
            {
                // Slow motion lowers pitch by half the slowdown, e.g. time scale 0.5 gives pitch ×
                // 0.75; faster scales apply in full.
                timeMod = (timeMod + 1f) / 2f;
            }
            _audioSource.pitch = _basePitch * timeMod;;
        }
    }
    
    // Reports on contents
    public override string ToString()
    {
        return $"[PoolAudioSource name = {name}, clip = {_audioSource.clip}, volume = {_audioSource.volume}, " +
            $"origin = {(_origin == null ? "null" : _origin.name)}]";
    }

    // Getters
    public AudioClip GetAudioClip()
    {
        return _audioSource.clip;
    }
    public GameObject GetOrigin()
    {
        return _origin;
    }
}
