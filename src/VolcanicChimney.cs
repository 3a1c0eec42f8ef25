/*
 * Pooled chimney that erupts a lava geyser. The geyser grows from startGeyserHeight to a random
 * end height and wobbles around that height for the duration given by SetDuration. It then shrinks
 * back, is deactivated, and the animator's despawn trigger fires. Heights change each frame at
 * fixed speeds, and each growing or shrinking step also updates the geyser's sound pitch.
 */
using UnityEngine;

public class VolcanicChimney : PoolObject
{
    public LavaGeyser lavaGeyser;
    public float geyserWobbleRange;
    public float geyserGrowSpeed;
    public float geyserShrinkSpeed;
    public float geyserWobbleSpeed;
    public float startGeyserHeight = 4f;
    public DiffFloat minEndGeyserHeight = (DiffFloat)10f;
    public DiffFloat maxEndGeyserHeight = (DiffFloat)30f;

    private Animator _animator;
    private float _currentGeyserHeight;
    private float _duration;


    protected override void Initialize()
    {
        base.Initialize();
        _animator = GetComponent<Animator>();

        // The geyser stays inactive until the eruption, so its shooting, blinking and looping
        // sound only start then.
        lavaGeyser.SetGameObjectActive(false);
    }

    public void SetDuration(float duration)
    {
        _duration = duration;
    }

    private System.Collections.IEnumerator EruptCoroutine()
    {
        lavaGeyser.SetGameObjectActive(true);

        // A new end height is drawn between the two DiffFloat bounds for each eruption.
        float endGeyserHeight = RandomUtils.Range((float)minEndGeyserHeight, (float)maxEndGeyserHeight);

        yield return ChangeGeyserHeightCoroutine(startGeyserHeight, endGeyserHeight, geyserGrowSpeed);

        yield return GeyserWobbleCoroutine(endGeyserHeight);

        yield return ChangeGeyserHeightCoroutine(endGeyserHeight, startGeyserHeight, geyserShrinkSpeed);

        lavaGeyser.SetGameObjectActive(false);
        _animator.SetTrigger(AnimatorConstants.Despawn);
    }
    private System.Collections.IEnumerator ChangeGeyserHeightCoroutine(float originalHeight, float newHeight, float speed)
    {
        bool grow = newHeight > originalHeight;

        if (!grow)
        {
            // Negating the speed lets one loop handle both growing and shrinking. Equal heights
            // skip the loop entirely.
            speed = -speed;
        }

        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        _currentGeyserHeight = originalHeight;

        while (grow ? (_currentGeyserHeight < newHeight) : (_currentGeyserHeight > newHeight))
        {
            // The last step can overshoot. Growing at speed 20 with a 0.016 s frame adds 0.32 per
            // frame, so the height can pass the target by up to that amount.
            _currentGeyserHeight += Time.deltaTime * speed;

            SetGeyserHeight(_currentGeyserHeight);
            // InverseLerp clamps the result. A height of 20 between 10 and 30 gives 0.5, and the
            // start height of 4 gives 0.
            lavaGeyser.SetSoundPitchFactor(Mathf.InverseLerp((float)minEndGeyserHeight, (float)maxEndGeyserHeight, _currentGeyserHeight));

            yield return wait;
        }
    }
    private System.Collections.IEnumerator GeyserWobbleCoroutine(float baseHeight)
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        float endTime = Time.time + _duration;

        while (Time.time < endTime)
        {
            // Each inner pass is one sine period lasting geyserWobbleRange / geyserWobbleSpeed
            // seconds, for example 2 / 4 = 0.5 s. The end time is checked only between periods, so
            // the wobble can run past _duration by up to one period.
            for (float i = 0f; i <= 1f; i += Time.deltaTime * geyserWobbleSpeed / geyserWobbleRange)
            {
                // The height swings by plus or minus half of geyserWobbleRange around baseHeight.
                SetGeyserHeight(baseHeight + (Mathf.Sin(i * 2 * Mathf.PI) * geyserWobbleRange / 2f));

                yield return wait;
            }
        }
    }
    private void SetGeyserHeight(float height)
    {
        lavaGeyser.SetHeight(height);
    }

    public void Remove()
    {
        Remove(RemoveReasonEnum.TimeOut);
    }
}
