/*
 * Shows its sprite only when the sky reports night; this is checked on enable.
 */
using UnityEngine;

public class NightOnlySprite : SafeBehaviour {
    public SpriteRenderer sprite;

    void OnEnable() {
        sprite.enabled = Managers.Sky.IsNight();
    }
}
