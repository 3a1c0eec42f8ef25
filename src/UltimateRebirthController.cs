/*
 * Replaces the retract phase with a hand-off to a pooled UltimateRebirth, and drops the aura to
 * zero once it has charged.
 */
using System.Collections;
using UnityEngine;

public class UltimateRebirthController : UltimateController
{
    public UltimateRebirth rebirthPrefab;
    
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool);
        rebirthPrefab.EnsurePreloaded(pool, instances);
    }

    protected override IEnumerator AuraChargeCouroutine()
    {
        yield return base.AuraChargeCouroutine();
        _entity.SetUltimateAuraIntensity(0f);
    }

    public override void UltimateRetract()
    {
        Managers.Canvas.EnableUltimateDarkFilter(false);
        UltimateRebirth rebirth = Managers.Pool.PopFromPool(rebirthPrefab);
        rebirth.StartRebirth(_entity);
    }
}
