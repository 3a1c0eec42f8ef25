/*
 * Blocks shapeshifting by choice and forces a change of form when a registered hazard signals.
 * CanApply rejects actor targets with fewer than two forms, and IsLocked locks only the Shapeshift
 * action category. Register subscribes ForceShapeshift to the hazard's event, and OnDisable
 * unsubscribes it. Forcing waits half a second, shapeshifts to the next form if that is still
 * allowed, plays a sound, and cycles the tint through the configured colors before clearing it.
 */
using System.Collections;
using UnityEngine;

public class ShapeshiftLockDebuff : BaseDebuff
{
    public Color[] colors;
    public float colorInterval;

    public AudioClip sound;

    private ShapeshiftLockHazard _hazard;
    private ActorEntity _entity;

    protected override bool CanApply(ITarget target)
    {
        var canApply = base.CanApply(target);
        if (canApply)
        {
            // Apply only if target has at least two forms
            // (Cannot shapeshift target if they lost their human form)
            if (target is ActorEntity subject)
            {
                // Only actor targets are checked for form count. Other target types keep the base
                // result.
                canApply = subject.GetFormsCount() > 1;
            }
        }

        return canApply;
    }

    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);

        // The cast assumes an ActorEntity target.
        _entity = (ActorEntity)target;
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.ShapeshiftLock;
    }

    public override bool IsLocked(ActionCategory action)
    {
        return action == ActionCategory.Shapeshift;
    }

    public void ForceShapeshift()
    {
        StartCoroutine(ForceShapeshiftCoroutine());
    }

    private IEnumerator ForceShapeshiftCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        // The check is made after the half-second delay, so the state at that moment decides
        // whether the shift happens.
        if (_entity.CanShapeshift(true))
        {
            Managers.Audio.Play(sound, gameObject, false, false, 2.0f, true, false, false, false);
            // The flashing starts only after the shapeshift coroutine has finished.
            yield return _entity.ShapeshiftCoroutine(_entity.GetNextFormIndex(1), voluntary: false);

            // Each color is held for colorInterval. For example, three colors at 0.1 s flash for
            // 0.3 s in total.
            for (int i = 0; i < colors.Length; i++)
            {
                targetTintColor = colors[i];

                _entity.UpdateDebuffTint();
                yield return new WaitForSeconds(colorInterval);
            }

            targetTintColor = Colors.Transparent;
            _entity.UpdateDebuffTint();
        }
    }

    public void Register(ShapeshiftLockHazard hazard)
    {
        _hazard = hazard;
        _hazard.forceShapeshiftEvent += ForceShapeshift;
    }

    protected void OnDisable()
    {
        // Requires Register to have been called before the component is disabled.
        _hazard.forceShapeshiftEvent -= ForceShapeshift;
    }
}
