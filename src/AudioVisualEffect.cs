using UnityEngine;

/// <summary>
/// Pooled one-shot effect (explosions, hit sparks, fields) that plays its sound where it is started. The
/// visual part and the removal are left to the prefab (animator, particles, Expirable).
/// </summary>
public class AudioVisualEffect : PoolObject {
    [Tooltip("Sound played when the effect starts, unless overridden for one use.")]
    public AudioClip sound;

    protected AudioManager _audioManager;

    private AudioClip _overrideSound;
    private float _volumeFactor = 1f;

    protected override void Initialize() {
        base.Initialize();
        _audioManager = Managers.Audio;
    }

    /// <summary>
    /// The override sound and volume only last for one use.
    /// </summary>
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);
        _overrideSound = null;
        _volumeFactor = 1f;
    }

    /// <summary>
    /// A null sound keeps the effect's own sound.
    /// </summary>
    public void SetOverrideSound(AudioClip overrideSound) {
        _overrideSound = overrideSound;
    }

    /// <summary>
    /// 0 silences the effect.
    /// </summary>
    public void SetVolumeFactor(float volumeFactor) {
        _volumeFactor = volumeFactor;
    }

    public virtual void Init(Vector2 position) {
        EnsureInitialized();
        SetPosition(position);

        AudioClip clip = _overrideSound != null ? _overrideSound : sound;
        if (clip != null && _volumeFactor > 0f) {
            _audioManager.Play(clip, gameObject, volumeFactor: _volumeFactor);
        }
    }

    /// <summary>
    /// Starts at the origin's center, drawn just in front of it.
    /// </summary>
    public void Init(SafeBehaviour origin) {
        Init(origin.GetCenter());
        if (origin.GetReferenceRenderer() != null) {
            SetZ(origin, 1);
        }
    }
}
