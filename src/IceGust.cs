/*
 * Ice gust that fades in, holds and fades out at a chosen height. One intensity value drives its
 * sprite height, collider, alpha and sound together. It finds the IceStormHazard in a parent and
 * pushes its y position and height to it, so that registered snow emitters follow the gust. The
 * hazard runs GustCoroutine each active cycle.
 */
using System.Collections;
using UnityEngine;

public class IceGust : SafeBehaviour
{
    #region Editor

    public DiffFloat gustAppearanceTime;
    public DiffFloat gustWidth;
    public float maxAlpha;
    public AudioClip sound;
    public float minAudioVolume;
    public float maxAudioVolume;
    public float minAudioPitch;
    public float maxAudioPitch;
    public float rendererYPadding;

    #endregion

    #region Fields

    private AudioManager _audioManager;
    private IceStormHazard _hazard;
    private BoxCollider2D _collider;
    private ScrollingSprite _scrollingSprite;

    #endregion

    #region Methods

    protected override void Initialize()
    {
        base.Initialize();
        _audioManager = Managers.Audio;
        _collider = GetComponent<BoxCollider2D>();
        _scrollingSprite = GetComponent<ScrollingSprite>();
        _hazard = GetComponentInParent<IceStormHazard>();
    }

    protected void Start()
    {
        // The sound is started here at minAudioVolume. Later, intensity changes only adjust its
        // volume and pitch.
        _audioManager.Play(sound, gameObject, true, false, minAudioVolume, false, false, false, true);
        _audioManager.SetPitch(sound, gameObject, minAudioPitch);
        // Starts hidden: zero height turns the collider off.
        SetIntensity(0f);
    }

    public IEnumerator GustCoroutine(float yPosition, float duration)
    {
        // Only y is moved; x stays where the scrolling sprite has it.
        Vector2 position = _scrollingSprite.GetPosition();
        position.y = yPosition;
        _scrollingSprite.SetPosition(position);
        _hazard.SetSnowStreamY(yPosition);
        // The fade-in runs intensity from 0 to 1 over gustAppearanceTime; the fade-out mirrors it
        // with 1 - x.
        yield return TimeUtils.TransitionCoroutine_Frame(SetIntensity, gustAppearanceTime, false);
        yield return new WaitForSeconds(duration);
        yield return TimeUtils.TransitionCoroutine_Frame(x => SetIntensity(1f - x), gustAppearanceTime, false);
    }

    private void SetIntensity(float intensity)
    {
        SetYSize(Mathf.Lerp(0f, gustWidth, intensity));
        _renderer.SetAlpha(intensity * maxAlpha);
        // This runs after SetYSize and overrides its height-based enable. The collider is on only
        // from intensity 0.5, for example halfway through the fade-in.
        _collider.enabled = intensity >= 0.5f;
        _audioManager.SetVolume(sound, gameObject, Mathf.Lerp(minAudioVolume, maxAudioVolume, intensity));
        _audioManager.SetPitch(sound, gameObject, Mathf.Lerp(minAudioPitch, maxAudioPitch, intensity));
    }

    public void SetYSize(float ySize)
    {
        Vector2 size = _renderer.size;
        size.y = ySize;
        // A zero-height collider is disabled and keeps its previous size instead of being set to
        // zero.
        _collider.enabled = size.y > 0f;
        if (_collider.enabled)
        {
            _collider.size = size;
        }
        // The sprite gets extra padding on top of the collider height. For example, height 2 with
        // padding 0.5 gives a collider 2 tall and a sprite 2.5 tall.
        size.y += rendererYPadding;
        _renderer.enabled = size.y > 0f;
        if (_renderer.enabled)
        {
            _renderer.size = size;
        }       
        // Snow emitters get the unpadded height.
        _hazard.SetSnowStreamHeight(ySize);
    }

    #endregion
}
