/*
 * Holds a grabbed target at a grab controller's grip until the grip goes away or the target
 * struggles free. Apply marks the target as grabbed rather than thrown, sets the struggle time
 * from the grab vulnerability multiplier, and disables the active form's colliders while sorting
 * that form against the attacker's sprite. Each update follows form changes. It releases the
 * target with a short hit stun when the grip is inactive or the struggle time runs out. Otherwise
 * it pins the target's center to the grip, offset by a wiggle that speeds up as the time runs out.
 * SetGrabController must be called before the first update.
 */
using UnityEngine;

public class GrabDebuff : BaseDebuff
{
    /// <summary>
    /// Duration is the span of remaining grab time covered by this wiggle, period is the number of
    /// seconds between direction flips, and distance is the horizontal offset.
    /// </summary>
    private class WiggleInfo
    {
        public float duration;
        public float period;
        public float distance;

        public WiggleInfo(float duration, float period, float distance)
        {
            this.duration = duration;
            this.period = period;
            this.distance = distance;
        }
    }

    private const float NormalGrabDuration = 10;

    private const float GrabReleaseHitStun = 0.5f;

    /// <summary>
    /// With these values, FastWiggle covers the last 1.5 s of the struggle, SlowWiggle covers the
    /// span from 1.5 to 3.5 s, and above 3.5 s there is no wiggle.
    /// </summary>
    private static readonly WiggleInfo SlowWiggle = new WiggleInfo(2, 0.08f, 0.1f);

    private static readonly WiggleInfo FastWiggle = new WiggleInfo(1.5f, 0.02f, 0.2f);

    private ActorEntity _targetEntity;
    private Form _targetForm;
    private BaseGrabController _grabController;
    private float _remainingGrabDuration;
    private float _nextWiggleTime;
    private bool _wiggleRight;

    public void SetGrabController(BaseGrabController controller)
    {
        _grabController = controller;
    }

    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);

        if (target is ActorEntity entity)
        {
            _targetEntity = entity;
        }

        _target.SetState(PhysicalStateEnum.Thrown, false);
        _target.SetState(PhysicalStateEnum.Grabbed, true);

        // For example, a multiplier of 0.5 gives 5 seconds. A result of 0 or less is logged, and
        // the target then breaks free on the first update.
        _remainingGrabDuration = NormalGrabDuration * _target.GetVulnerability(VulnerabilityType.Grab).GetMultiplier();

        if (_remainingGrabDuration <= 0)
        {
            Log.Err("Grabbed an ungrabbable target: " + _target.GetGameObject().name);
        }

        // The form that gets its colliders disabled is remembered so that it can be restored
        // later.
        _targetForm = _targetEntity.GetActiveForm();

        ApplyToForm(_targetForm);
    }

    protected override void UpdateDebuff()
    {
        base.UpdateDebuff();

        // The player could change forms, update colliders for new form
        Form currentForm = _targetEntity.GetActiveForm();
        // After a form change, the old form's colliders and sorting are restored and the new form
        // is set up the same way.
        if (currentForm != _targetForm)
        {
            RemoveFromForm(_targetForm);
            _targetForm = currentForm;
            ApplyToForm(currentForm);
        }

        if (!_grabController.grip.IsActive() || ShouldBreakFree())
        {
            // Removed before the hit stun is applied, and the hit stun is applied only to a target
            // that is still active.
            Remove(RemoveReasonEnum.Dependency);
            if (_target.IsActive())
            {
                _target.SetHitStun(GrabReleaseHitStun);
            }
        }
        else
        {
            Vector2 gripPosition = _grabController.grip.transform.position;
            // Paralyzed targets neither wiggle nor use up struggle time, so they stay held until
            // the grip becomes inactive.
            if (!IsTargetParalyzed())
            {
                Vector2 wiggle = GetWiggleDistance();
                gripPosition += wiggle;

                // Struggle time goes down by fixedDeltaTime on each update.
                _remainingGrabDuration -= Time.fixedDeltaTime;
            }

            _target.SetCenter(gripPosition);
        }
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // Both the remembered form and the current form are restored, which covers a form change
        // made since the last update.
        RemoveFromForm(_targetForm);
        
        if (!_targetEntity.IsNull())
        {
            RemoveFromForm(_targetEntity.GetActiveForm());
        }

        _grabController.ReleaseGrab(removeDebuff: false);

        base.Remove(reason);
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Grab;
    }

    public override BaseDebuff CopyAndApply(IDamageSource attacker, ITarget target)
    {
        // The base call returns either a GrabDebuff copy or null, and only a copy receives this
        // debuff's controller.
        var debuff = (GrabDebuff)base.CopyAndApply(attacker, target);
        if (debuff != null)
        {
            debuff.SetGrabController(_grabController);
        }

        return debuff;
    }

    private bool ShouldBreakFree()
    {
        return _remainingGrabDuration <= 0;
    }

    private Vector2 GetWiggleDistance()
    {
        var wiggle = Vector2.zero;

        var wiggleInfo = GetWiggleInfo();
        if (wiggleInfo != null)
        {
            // Flips direction once per period. FastWiggle, for example, swaps between 0.2 right
            // and 0.2 left every 0.02 s.
            if (_nextWiggleTime < Time.time)
            {
                _wiggleRight = !_wiggleRight;
                _nextWiggleTime = Time.time + wiggleInfo.period;
            }

            wiggle = wiggleInfo.distance * (_wiggleRight ? Vector2.right : Vector2.left);
        }

        return wiggle;
    }

    private WiggleInfo GetWiggleInfo()
    {
        WiggleInfo wiggleInfo = null;

        // Remaining time of 4 s gives no wiggle, 2 s gives SlowWiggle, and 1 s gives FastWiggle.
        if (_remainingGrabDuration < FastWiggle.duration)
        {
            wiggleInfo = FastWiggle;
        }
        else if (_remainingGrabDuration < SlowWiggle.duration + FastWiggle.duration)
        {
            wiggleInfo = SlowWiggle;
        }

        return wiggleInfo;
    }

    private bool IsTargetParalyzed()
    {
        // Targets that are not actor entities count as not paralyzed.
        return _targetEntity != null && _targetEntity.GetState().IsParalyzed();
    }

    private void ApplyToForm(Form form)
    {
        if (!form.IsNull())
        {
            form.EnableColliders(false);
            // Sorting is set only when the attacker's root entity is an ActorEntity. Colliders are
            // disabled in every case.
            var actor = _attacker.GetRootEntity() as ActorEntity;
            if (actor != null)
            {
                form.SetZ(actor.GetActiveForm().GetSpriteRenderer(), 1);
            }
        }
    }

    private void RemoveFromForm(Form form)
    {
        if (!form.IsNull())
        {
            form.EnableColliders(true);
            form.ResetSorting();
        }
    }
}
