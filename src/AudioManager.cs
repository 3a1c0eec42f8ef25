/*
 * Plays sound clips through pooled PoolAudioSource objects. Per-clip volumes and per-result menu
 * sounds are copied from inspector arrays into dictionaries in Initialize. One-shot plays are
 * limited to one per clip per frame through _thisFrameClips, which LateUpdate empties. Looping and
 * persistent plays are tracked in _persistentSources by clip and origin, so Stop, SetPitch and
 * SetVolume can find them again. UI sounds play from the camera object without positional audio.
 * Sounds that must outlive a scene load come from a separate prefab and are detached to the scene
 * root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Runtime.CompilerServices;

public class AudioManager : BaseManager 
{
    /// <summary>
    /// Base volume for a clip. Clips without an entry play at 1.
    /// </summary>
    [Serializable]
    public class ClipVolume
    {
        public AudioClip clip;
        public float volume;
    }

    /// <summary>
    /// Links a command result to the clip that PlayMenuSound plays for it.
    /// </summary>
    [Serializable]
    public class MenuSound
    {
        public CommandResultEnum result;
        public AudioClip sound;
    }

    /// <summary>
    /// Sources started as persistent or looping. Entries whose source has gone inactive are removed
    /// lazily in GetPersistentSource.
    /// </summary>
    private List<PoolAudioSource> _persistentSources = new List<PoolAudioSource>();
    private MyDictionary<AudioClip, float> _clipVolumeDictionary = new MyDictionary<AudioClip, float>();
    private MyDictionary<CommandResultEnum, AudioClip> _menuSoundDictionary = new MyDictionary<CommandResultEnum, AudioClip>();

    /// <summary>
    /// Clips already started in the current frame. It is cleared in LateUpdate.
    /// </summary>
    private HashSet<AudioClip> _thisFrameClips = new HashSet<AudioClip>();

    public PoolAudioSource audioSourcePrefab;
    public PoolAudioSource persistentAudioSourcePrefab;

    public AudioClip beatSound;
    public AudioClip loudBeatSound;
    public AudioClip menuMoveSound;
    public AudioClip attackWarningSound;
    public AudioClip transformSound;
    public AudioClip alarmSound;
    public AudioClip repairSound;
    public AudioClip hoverSound;
    public AudioClip waterHoverSound;
    public AudioClip slideSound;

    [ArrayElementTitle("result")]
    public MenuSound[] menuSounds;

    [ArrayElementTitle("clip")]
    public ClipVolume[] clipVolumes;

    private PoolManager _pool;
    private CameraManager _cameraManager;
    private DebugManager _debugManager;
    private HazardManager _hazardManager;

    /// <summary>
    /// The pool is prepared before the lookup dictionaries are filled from the inspector arrays.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _pool = Managers.Pool;
        _cameraManager = Managers.Camera;
        _debugManager = Managers.Debug;
        _hazardManager = Managers.Hazard;
        _pool.PushAllInactiveInstancesToPool(persistentAudioSourcePrefab);
        audioSourcePrefab.EnsurePreloaded(_pool, GameConstants.ExtraLargePreloadAmount);
        persistentAudioSourcePrefab.EnsurePreloaded(_pool, GameConstants.ExtraLargePreloadAmount);
        for (int i = 0; i < clipVolumes.Length; i++)
        {
            _clipVolumeDictionary.Add(clipVolumes[i].clip, clipVolumes[i].volume);
        }
        for (int i = 0; i < menuSounds.Length; i++)
        {
            _menuSoundDictionary.Add(menuSounds[i].result, menuSounds[i].sound);
        }
    }

    /// <summary>
    /// Clearing here, after the Update phase, makes the played-this-frame check cover one frame at
    /// a time.
    /// </summary>
    void LateUpdate()
    {
        _thisFrameClips.Clear();
    }

    // Can only be played from the main thread.
    [MethodImpl(MethodImplOptions.Synchronized)]
    public PoolAudioSource Play(AudioClip clip, GameObject origin, bool loop = false, bool persistent = false, 
        float volumeFactor = 1f, bool positionalAudio = true, bool ignorePause = false, bool persistToNextScene = false, 
        bool randomizePitch = true)
    {
        // The result stays null when the clip is null, or when a non-persistent clip was already
        // started this frame.
        PoolAudioSource result = null;

        if (clip != null)
        {
            // A looping sound cannot cross scenes. The request falls back to a scene-bound source,
            // and an error is logged.
            if (persistToNextScene && loop)
            {
                Log.Err("Attempting to play a looping sound ("+clip.name+") through scenes. This is not supported.");
                persistToNextScene = false;
            }
            
            bool playedThisFrame = false;
            // Looping forces persistent, so the source is tracked and Stop can end it later.
            if (loop)
                persistent = true;
            if (persistent)
            {
                // For persistent plays, the frame check is recorded but does not block. The flag
                // is passed on to the source. An active source with the same clip and origin is
                // reused instead of starting a second one.
                playedThisFrame = CheckAndSetPlayedThisFrame(clip);
                result = GetPersistentSource(clip, origin, false);
                if (result == null)
                {
                    result = PopAudioSource(persistToNextScene);
                    _persistentSources.Add(result);
                }
            }
            else
            {
                // A second one-shot of the same clip in one frame returns null and plays nothing.
                // Example: two hits in one frame using the same clip produce a single source.
                if (!CheckAndSetPlayedThisFrame(clip))
                {
                    result = PopAudioSource(persistToNextScene);
                }
            }

            if (result != null)
            {
                // Example: a clip entry of 0.5 with volumeFactor 0.8 plays at 0.4. A clip without
                // an entry and the default factor plays at 1.
                if (!_clipVolumeDictionary.TryGetValue(clip, out float volume))
                    volume = 1f; // Default.
                volume *= volumeFactor;
                // The debug flag overrides whatever positional setting the caller passed.
                if (_debugManager.GetFlag(DebugFlagEnum.DisablePositionalAudio))
                    positionalAudio = false;
                result.Play(clip, origin, loop, persistent, volume, positionalAudio, ignorePause, randomizePitch, playedThisFrame);
            }
        }

        return result;
    }

    // Can only be called from the main thread.
    public void PlayUI(AudioClip sound, bool loop = false, bool persistent = false, bool persistToNextScene = false,
        float volumeFactor = 1f, bool ignorePause = true)
    {
        // The parameter order differs from Play: persistToNextScene comes before volumeFactor
        // here. UI sounds use the camera as origin, no positional audio and no pitch randomizing.
        Play(sound, _cameraManager.gameObject, loop, persistent, volumeFactor, false, ignorePause, persistToNextScene, false);
    }

    // Can only be called from the main thread.
    public void Stop(AudioClip clip, GameObject origin)
    {
        // Nothing is stopped while the scene is closing.
        if (GameFlowManager.IsSceneClosing())
            return;
        
        PoolAudioSource source = GetPersistentSource(clip, origin, false);
        if (source != null)
        {
            // The source is stopped and untracked together, so a later Play of the same clip and
            // origin gets a fresh source.
            source.Stop();
            _persistentSources.Remove(source);
        }
    }

    public void StopUI(AudioClip sound)
    {
        Stop(sound, _cameraManager.gameObject);
    }
    
    // Can only be called from the main thread.
    private PoolAudioSource PopAudioSource(bool persistToNextScene)
    {
        // Cross-scene sounds come from the persistent prefab, other sounds from the normal prefab.
        PoolAudioSource result = _pool.PopFromPool(persistToNextScene ? 
            persistentAudioSourcePrefab : audioSourcePrefab, null);
        
        if (persistToNextScene)
        {
            DontDestroyOnLoad(result);
            // Moves the source to the scene root, keeping its world position.
            result.transform.SetParent(null, true);
        }

        return result;
    }

    public void SetPitch(AudioClip clip, GameObject origin, float pitch)
    {
        // The true argument logs an error when no active tracked source matches. The same applies
        // in SetVolume.
        PoolAudioSource source = GetPersistentSource(clip, origin, true);
        if (source != null)
        {
            source.SetPitch(pitch);
        }
    }
    
    public void SetVolume(AudioClip clip, GameObject origin, float volume)
    {
        PoolAudioSource source = GetPersistentSource(clip, origin, true);
        if (source != null)
        {
            source.SetVolume(volume);
        }
    }

    // Can only be called from the main thread.
    private PoolAudioSource GetPersistentSource(AudioClip clip, GameObject origin, bool errorIfMissing = false)
    {
        EnsureInitialized();
        PoolAudioSource result = null;
        // Only the clip is checked for null here. The error message reads origin.name, so origin
        // has to be non-null.
        if (clip == null)
            Log.Err("Tried to obtain source for null audio clip; object " + origin.name);
        else
        {
            // Sources are searched newest first, and the loop stops at the first active match.
            // Removing at i while walking backward leaves the lower indices that are still to be
            // visited unchanged.
            for (int i = _persistentSources.Count - 1; i >= 0 && result == null; i--)
            {
                PoolAudioSource source = _persistentSources[i];
                if (source.GetAudioClip() == clip && source.GetOrigin() == origin)
                {
                    if (source.IsActive())
                        result = source;
                    else
                        _persistentSources.RemoveAt(i); // Cleanup.
                }
            }

            // A missing source gives null. It is logged only when the caller asked for that.
            if (result == null && errorIfMissing)
                Log.Err("Could not find audio source for clip " + clip.name + ", object " + origin.name);
        }
        
        return result;
    }

    public void PlayMenuSound(CommandResultEnum result)
    {
        AudioClip sound;
        // Results without a configured sound play nothing.
        if (_menuSoundDictionary.TryGetValue(result, out sound))
        {
            // Menu sounds are one-shots that continue through a scene load: loop false, persistent
            // false, persistToNextScene true.
            PlayUI(sound, false, false, true);
        }
    }

    public void PlayMenuMoveSound()
    {
        PlayUI(menuMoveSound);
    }

    public void PlayBeat()
    {
        PlayUI(beatSound);
    }

    public void PlayLoudBeat()
    {
        PlayUI(loudBeatSound);
    }

    public void PlayAlarm()
    {
        PlayUI(alarmSound);
    }

    public void PlayRepair()
    {
        PlayUI(repairSound);
    }

    public void PlayAttackWarning(SafeBehaviour origin)
    {
        // The warning is skipped when the hazard manager reports vision obstructed at the origin's
        // center.
        if (!_hazardManager.IsVisionObstructed(origin.GetCenter()))
            Play(attackWarningSound, origin.gameObject);
    }

    public void PlayTransformSound(GameObject origin)
    {
        Play(transformSound, origin);
    }

    public bool CheckAndSetPlayedThisFrame(AudioClip clip)
    {
        bool played = false;
        // The check and the add happen under one lock on the set, so two callers cannot both see a
        // clip as unplayed in the same frame. Returns true when the clip had already been started.
        lock (_thisFrameClips)
        {
            played = _thisFrameClips.Contains(clip);
            if (!played)
                _thisFrameClips.Add(clip);
        }

        return played;
    }

    /// <summary>
    /// Persisted sounds do not update their volume dynamically when they've been already started.
    /// This method loops through the currently active persisted sounds and updates their volume to match the correct value.
    /// Typically called when the player confirms the sound/music volume slider levels in the option table.
    /// </summary>
    public void UpdateSoundEffectsVolume()
    {
        // The list can still hold sources that went inactive, because pruning happens only in
        // GetPersistentSource.
        foreach (PoolAudioSource source in _persistentSources)
        {
            source.UpdateVolume();
        }
    }

    public void EnsurePersistentSourceRemoved(PoolAudioSource source)
    {
        // Removing a source that is not in the list does nothing.
        _persistentSources.Remove(source);
    }
}
