using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Expirable behavior that starts blinking at the end before expiring.
public class BlinkExpirable : Expirable, IVisible
{
    // At a blinking period before the lifetime is officially reached
    [Tooltip("Time the object remains blinking after the normal " +
        " expiration time has elapsed.")]
    public float blinkingLifetime = 2f;
        
        
    // When the time comes, this starts blinking
    protected override void OnExpiration()
    {
        StartCoroutine(ExpirationCoroutine());
        // Normal expiry is cancelled so the blink finishes before the base expiration runs.
        CancelExpiration();
    }

    // Runs a blinking coroutine before expiring for real
    private IEnumerator ExpirationCoroutine()
    {
        yield return SpriteUtils.BlinkCoroutine(this, blinkingLifetime);
        base.OnExpiration();
    }


    // == Queries ==

    // Toggles visibility of this element's renderer
    public void SetVisible(bool visible)
    {
        _renderer.enabled = visible;
    }
}
