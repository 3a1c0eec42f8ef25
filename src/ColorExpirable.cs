using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Expirable behavior that shifts from start color to end color
public class ColorExpirable : Expirable
{
    // Color at the beginning of the lifetime
    public Color startColor;

    // Color at the end of the lifetime
    public Color endColor;


    // == Lifecycle ==

    // Modified lifetime coroutine that does a color transitions instead of a flashing
    protected override IEnumerator LifetimeCoroutine()
    {
        // The colour runs from start to end over the full lifetime, then the object expires.
        yield return TimeUtils.TransitionCoroutine_Frame(SetColor, _currentMaxLifetime);
        OnExpiration();
        CancelExpiration();
    }


    // == Behaviors ==

    // Sets the color and recalculates the interpolation
    private void SetColor(float ratio)
    {
        _renderer.color = Color.Lerp(startColor, endColor, ratio);
    }
}
