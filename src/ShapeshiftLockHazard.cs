/*
 * Periodic hazard that tints the sky and forces shapeshifts. On each activation the base timing
 * loop only sets a flag. A second coroutine, started in Start, pulses the sky tint between minTint
 * and midTint. When it sees the flag, it invokes forceShapeshiftEvent, clears the flag, flashes to
 * maxTint and fades back. AffectEntity applies a copy of the debuff and registers it with this
 * hazard.
 */
using UnityEngine;

public class ShapeshiftLockHazard : PeriodicHazard
{
    public delegate void ForceShapeshiftDelegate();


    public SpriteRenderer skyFilter;
    public Color skyColor;
    [Tooltip("Minimum sky tint when not forcing shapeshift.")]
    public float minTint;
    [Tooltip("Maximum sky tint when not forcing shapeshift.")]
    public float midTint;
    [Tooltip("Maximum sky tint when forcing shapeshift.")]
    public float maxTint;
    public float colorShiftDuration = 0.5f;

    public ShapeshiftLockDebuff debuffPrefab;
    public ForceShapeshiftDelegate forceShapeshiftEvent;

    private bool _forceShapeshiftNow;


    protected override void Start()
    {
        base.Start();

        StartCoroutine(ShapeshiftLockCoroutine());
    }

    protected override System.Collections.IEnumerator HazardActivationCoroutine(int cycle)
    {
        _forceShapeshiftNow = true;

        // ShapeshiftLockCoroutine checks the flag only between colour shifts, so the forced
        // shapeshift can lag the activation by up to one colorShiftDuration.
        yield return null;
    }

    protected System.Collections.IEnumerator ShapeshiftLockCoroutine()
    {
        float currentTint;

        while (true)
        {
            currentTint = minTint;

            while (!_forceShapeshiftNow)
            {
                yield return this.ColorShiftCoroutine(minTint, midTint);

                // The flash below starts from currentTint. That is minTint when the flag was
                // already set at the top of the loop, and midTint once any rising shift has run.
                currentTint = midTint;

                if (!_forceShapeshiftNow)
                {
                    yield return this.ColorShiftCoroutine(midTint, minTint);
                }
            }

            forceShapeshiftEvent?.Invoke();
            // The flag is cleared after the event fires, so an activation that arrives during the
            // flash is handled on the next round.
            _forceShapeshiftNow = false;

            yield return this.ColorShiftCoroutine(currentTint, maxTint);
            yield return this.ColorShiftCoroutine(maxTint, minTint);
        }
    }

    private System.Collections.IEnumerator ColorShiftCoroutine(float tint1, float tint2)
    {
        yield return TimeUtils.TransitionCoroutine_TimeStep
        (
            (float factor) => { skyFilter.color = skyColor.SetAlpha(Mathf.Lerp(tint1, tint2, factor)); },
            colorShiftDuration,
            false
        );
    }

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.ShapeshiftLock;
    }

    protected override void AffectEntity(IEntity entity)
    {
        ShapeshiftLockDebuff debuff = (ShapeshiftLockDebuff)debuffPrefab.CopyAndApply(this, entity);

        // Registration is skipped when CopyAndApply returns null.
        if (debuff != null)
        {
            debuff.Register(this);
        }
    }
}
