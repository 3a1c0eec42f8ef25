/*
 * Builds up freezing on an actor while it keeps being hit, slowing it in step, and turns into a
 * full FreezeDebuff once the build-up reaches 1. Apply starts intensity at 0.1, chooses player or
 * enemy freeze and thaw times by faction, and starts a thaw loop. Each Reapply adds one fixed step
 * divided by the freeze time. At 1 or more, it applies a copy of freezeDebuffPrefab and removes
 * itself. Every 0.1 s without a change, the thaw loop lowers intensity, and it removes the debuff
 * once intensity reaches 0. Intensity sets both the speed factor (1 minus intensity) and the tint
 * strength.
 */
using System.Collections;
using UnityEngine;

public class SlowFreezeDebuff : BaseDebuff
{
    private const float BaseIntensity = 0.1f;
    private const float ThawTimeStep = 0.1f;

    [Tooltip("Time needed to fully freeze a player.")]
    public float playerFreezeTime;
    [Tooltip("Time needed to fully freeze an enemy.")]
    public float enemyFreezeTime;
    [Tooltip("Time needed to fully thaw a player from near full freezing.")]
    public float playerThawTime;
    [Tooltip("Time needed to fully thaw an enemy from near full freezing.")]
    public float enemyThawTime;
    public FreezeDebuff freezeDebuffPrefab;

    private ActorEntity _entity;
    private float _intensity;
    private float _freezeTime;
    private float _thawTime;

    protected override bool CanApply(ITarget target)
    {
        var canApply = base.CanApply(target);
        if (canApply)
        {
            if (target is ActorEntity actorTarget)
            {
                // Off-screen actors and actors that are already frozen are skipped.
                canApply = canApply
                    && actorTarget.IsOnScreen()
                    && !actorTarget.IsState(PhysicalStateEnum.Frozen);
            }
        }

        return canApply;
    }

    public override void Apply(IDamageSource attacker, ITarget target)
    {
        base.Apply(attacker, target);

        _entity = (ActorEntity)target;
        _intensity = BaseIntensity;

        if (target.GetFaction() == FactionEnum.Players)
        {
            _freezeTime = playerFreezeTime;
            _thawTime = playerThawTime;
        }
        else
        {
            _freezeTime = enemyFreezeTime;
            _thawTime = enemyThawTime;
		}

        StartCoroutine(ThawCoroutine());
    }

    public override void Reapply()
    {
        base.Reapply();

        // With fixedDeltaTime 0.02 and a freeze time of 2, each reapply adds 0.01, so starting
        // from 0.1 it takes about 90 reapplies to reach 1. A freeze time of 0 divides to infinity
        // and freezes at once.
        _intensity += Time.fixedDeltaTime / _freezeTime;
        OnIntensityChanged();

        if (_intensity >= 1)
        {
            freezeDebuffPrefab.CopyAndApply(_attacker, _target);

            Remove(RemoveReasonEnum.Reinitialization);
        }
        else
        {
            OnIntensityChanged();
        }
    }

    private void OnIntensityChanged()
    {
        // For example, an intensity of 0.3 leaves 70% speed.
        _entity.GetState().SetSpeedFactor(1 - _intensity);

        targetTintStrength = _intensity;
        _entity.UpdateDebuffTint();
    }

    private IEnumerator ThawCoroutine()
    {
        var wait = new WaitForSeconds(ThawTimeStep);

        while (true)
        {
            float lastIntensity = _intensity;
            yield return wait;

            // Any reapply during the wait changes intensity, which skips thawing for that step.
            if (lastIntensity == _intensity)
            {
                // With a thaw time of 1, each 0.1 s step removes 0.1, so an intensity of 0.9 thaws
                // in about 0.9 s.
                _intensity -= ThawTimeStep / _thawTime;

                if (_intensity <= 0)
                {
                    Remove(RemoveReasonEnum.TimeOut);
                }
                else
                {
                    OnIntensityChanged();
                }
            }
        }
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // Resetting to 0 first restores full speed and clears the tint before the base removal
        // runs.
        _intensity = 0;
        OnIntensityChanged();

        base.Remove(reason);
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.SlowFreeze;
    }
}
