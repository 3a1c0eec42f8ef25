/*
 * Periodic hazard that fades a per-cycle background in while fading a neutral background out,
 * holds for the hazard duration, then fades back. Initialize caches the child scrolling sprites
 * and the neutral background's starting alpha, which is the alpha it returns to. Subclasses
 * override SetActivation to add their own effects at each fade step, and can drive the cached
 * scrolling sprites through SetScrollingVelocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BackgroundPeriodicHazard : PeriodicHazard
{
    #region Editor

    public SpriteRenderer[] stateBackgrounds;
    public SpriteRenderer neutralBackground;
    public float maxBackgroundAlpha;

    #endregion

    #region Fields

    private ScrollingSprite[] _scrollingSprites;
    private float _maxNeutralBackgroundAlpha;

    #endregion

    #region Methods

    protected override void Initialize()
    {
        base.Initialize();
        _scrollingSprites = GetComponentsInChildren<ScrollingSprite>();
        // Read once, so the neutral background fades back to its editor alpha and not to full
        // opacity.
        _maxNeutralBackgroundAlpha = neutralBackground.color.a;
    }

    #endregion

    #region Behaviour

    protected override IEnumerator HazardActivationCoroutine(int cycle)
    {
        // The cycle wraps around the background list. For example, with 3 backgrounds cycle 4 uses
        // index 1.
        cycle %= stateBackgrounds.Length;
        yield return ActivationCoroutine(cycle, true);
        yield return new WaitForSeconds(GetHazardDuration());
        yield return ActivationCoroutine(cycle, false);
    }

    private IEnumerator ActivationCoroutine(int cycle, bool activating)
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Steps are spaced 0.1 s apart, so each fade takes about one second.
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            SetActivation(cycle, activating, activating ? i : 1f - i);
            yield return wait;
        }
        // The float loop stops short of the end, so this call pins the factor to exactly 1 or 0.
        SetActivation(cycle, activating, activating ? 1f : 0f);
    }

    /// <summary>
    /// Factor 0 shows only the neutral background at its saved alpha. Factor 1 shows the cycle
    /// background at maxBackgroundAlpha and hides the neutral one. For example, factor 0.5 with a
    /// max of 0.8 gives 0.4.
    /// </summary>
    protected virtual void SetActivation(int cycle, bool activating, float factor)
    {
        stateBackgrounds[cycle].SetAlpha(Mathf.Lerp(0f, maxBackgroundAlpha, factor));
        neutralBackground.SetAlpha(Mathf.Lerp(_maxNeutralBackgroundAlpha, 0f, factor));
    }

    protected void SetScrollingVelocity(Vector2 velocity)
    {
        for (int i = 0; i < _scrollingSprites.Length; i++)
        {
            _scrollingSprites[i].scrollVelocity = velocity;
        }
    }

    #endregion
}
