/*
 * A damage-over-time debuff that also spawns pooled flame effects on its target and delays its own
 * removal so that the last flames can play out. Each update removes it at once if the target is
 * underground. While it is active, it ticks damage through the base class, starts the delayed
 * removal once the target is submerged past the burning limit, and spawns a flame every
 * flamePeriod seconds. Remove goes through RemoveCoroutine, which deactivates the debuff, waits
 * _gracePeriod and then calls the base Remove. RemoveImmediate skips that wait.
 */
using System.Collections;
using UnityEngine;

public class BurningDebuff : DamageOverTimeDebuff
{
    public float flamePeriod = 0.2f;
    public PoolObject flamePrefab;

    /// <summary>
    /// Cleared by RemoveCoroutine so that damage and flames stop during the grace wait. It is set
    /// again in OnPop so that reused pooled instances start active.
    /// </summary>
    private bool _active = true;
    private float _gracePeriod;
    private float _nextFlame;

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);

        // One flame is spawned per flamePeriod for every burning target, so a very large pool is
        // preloaded.
        flamePrefab.EnsurePreloaded(pool, GameConstants.VeryLargePreloadAmount);
    }

    protected override void Initialize()
    {
        base.Initialize();

        // The grace period equals a flame's lifetime, so the final removal waits long enough for
        // the last spawned flame to expire.
        _gracePeriod = flamePrefab.GetComponent<Expirable>().lifetime;
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        _active = true;
    }

    protected override void UpdateDebuff()
    {
        // Checked before the active test, so an underground target ends the debuff even during the
        // grace wait, with no delay.
        if (_target.IsUnderground())
        {
            RemoveImmediate(RemoveReasonEnum.Destroyed);
            return;
        }

        if (_active)
        {
            base.UpdateDebuff();

            if (_target.GetSubmersion() > PhysicsConstants.SubmersionLimit_Burning)
            {
                Remove(RemoveReasonEnum.Destroyed);
                return;
            }

            // _nextFlame starts at 0 on a new instance, so the first active update spawns a flame
            // straight away.
            if (_nextFlame < Time.time)
            {
                SpawnFlame();
            }
        }
    }

    private void SpawnFlame()
    {
        PoolObject flame = Managers.Pool.PopFromPool(flamePrefab, transform);
        if (flame != null)
        {
            var bounds = _target.GetBounds();

            // The bounds shrink by 0.5 on each side and by 1 at the bottom. For example, a 2 wide
            // by 3 tall box becomes 1 by 2, which keeps flames off the edges and the lowest unit.
            bounds.min += new Vector3(0.5f, 1);
            bounds.max += new Vector3(-0.5f, 0);
                        
            flame.SetPosition(bounds.RandomPosition());
            flame.SetZ(this);
        }

        // Rescheduled even when the pool returned nothing, so a failed pop waits a full period
        // before trying again.
        _nextFlame = Time.time + flamePeriod;
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        StartCoroutine(RemoveCoroutine(reason));
    }

    private IEnumerator RemoveCoroutine(RemoveReasonEnum reason)
    {
        _active = false;

        yield return new WaitForSeconds(_gracePeriod);

        RemoveImmediate(reason);
    }

    private void RemoveImmediate(RemoveReasonEnum reason)
    {
        base.Remove(reason);
    }

    public override DebuffType GetDebuffType()
    {
        return DebuffType.Burning;
    }
}
