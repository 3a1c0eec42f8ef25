/*
 * Drives a lava column whose height is set from outside, frame by frame. SetHeight stretches the
 * collider, moves the top sprite, resizes the scrolling body and limits the blob spawn range.
 * While the object is enabled, two endless coroutines run: one fires lava blobs at random sides
 * and angles, and the other briefly disables the collider every DamageFrequency seconds. A looping
 * sound plays until the object is disabled. Both the enable path and SetHeight rely on values
 * cached in Initialize.
 */
using UnityEngine;

public class LavaGeyser : SafeBehaviour
{
    public float bodyPadding = 2f;
    public float lavaBlobFrequency = 0.5f;
    public float lavaBlobMinAngle = 5f;
    public float lavaBlobMaxAngle = 30f;
    public float lavaBlowMaxHeight = 10f;

    public BoxCollider2D boxCollider;
    public SpriteRenderer topRenderer;
    public SpriteRenderer bodyRenderer;
    public ScrollingSprite bodySprite;
    public BaseGun lavaBlobGun;
    public AudioClip geyserSound;
    public float minPitch;
    public float maxPitch;

    private AudioManager _audioManager;
    private Vector2 _baseColliderPosition;
    private float _minBlobSpawnY;
    private float _maxBlobSpawnY;

    /// <summary>
    /// Seconds between collider blinks.
    /// </summary>
    private const float DamageFrequency = 2f;


    protected override void Initialize()
    {
        base.Initialize();

        _audioManager = Managers.Audio;
        _baseColliderPosition = boxCollider.transform.localPosition;
    }

    public void SetHeight(float geyserHeight)
    {
        Vector2 colliderSize = boxCollider.size;
        colliderSize.y = geyserHeight;
        boxCollider.size = colliderSize;

        // The collider grows upward from its base. Its centre rises by half the height, so with a
        // height of 10 the centre sits 5 above the base and the bottom stays put.
        boxCollider.transform.localPosition = _baseColliderPosition + (Vector2.up * geyserHeight / 2f);

        topRenderer.transform.localPosition = new Vector2(0f, geyserHeight);

        Vector2 bodySize = bodyRenderer.size;
        // The body is bodyPadding taller than the geyser.
        bodySize.y = geyserHeight + bodyPadding;
        bodyRenderer.size = bodySize;

        // With height 10 and padding 2, the body is 12 tall and centred 4 up, so it spans -2 to
        // 10. Its top meets the geyser top and the extra length hangs below the base.
        bodySprite.SetPosition(GetPosition() + new Vector2(0f, (geyserHeight - bodyPadding) / 2f));

        _minBlobSpawnY = 0f;
        // Blobs spawn between the base and the lower of the geyser height and lavaBlowMaxHeight.
        // Before the first SetHeight, both limits are 0.
        _maxBlobSpawnY = Mathf.Min(geyserHeight, lavaBlowMaxHeight);
    }

    public void SetSoundPitchFactor(float pitchFactor)
    {
        // pitchFactor is clamped to 0..1 by Mathf.Lerp, so pitch stays between minPitch and
        // maxPitch.
        _audioManager.SetPitch(geyserSound, gameObject, Mathf.Lerp(minPitch, maxPitch, pitchFactor));
    }

    private void OnEnable()
    {
        // Unity stops these coroutines when the GameObject is deactivated, so each new enable
        // starts them again from scratch.
        StartCoroutine(ShootCoroutine());
        StartCoroutine(BlinkColliderCoroutine());

        _audioManager.Play(geyserSound, gameObject, true, false, 1f, true, false, false, true);
    }
    private void OnDisable()
    {
        _audioManager.Stop(geyserSound, gameObject);
    }

    private System.Collections.IEnumerator ShootCoroutine()
    {
        // The wait is built once, so changing lavaBlobFrequency while the object is enabled has no
        // effect until the next enable.
        WaitForSeconds wait = new WaitForSeconds(lavaBlobFrequency);

        while (true)
        {
            int direction = RandomUtils.Bool() ? 1 : -1;

            // The gun moves one unit to the chosen side, and the angle below takes the same sign.
            lavaBlobGun.transform.localPosition = new Vector2(direction, Random.Range(_minBlobSpawnY, _maxBlobSpawnY));
            // The angle is truncated toward zero, so with 5 and 30 a left shot gets an angle from
            // -30 to -5.
            lavaBlobGun.Shoot(direction * (int) Random.Range(lavaBlobMinAngle, lavaBlobMaxAngle));

            yield return wait;
        }
    }

    private System.Collections.IEnumerator BlinkColliderCoroutine()
    {
        WaitForSeconds wait = new WaitForSeconds(DamageFrequency);
        WaitForFixedUpdate waitUpdate = new WaitForFixedUpdate();

        while (true)
        {
            // Off for one physics step and then back on, so objects already inside receive a fresh
            // enter contact every DamageFrequency seconds.
            boxCollider.enabled = false;

            yield return waitUpdate;

            boxCollider.enabled = true;

            yield return wait;
        }
    }
}
