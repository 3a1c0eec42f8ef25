/*
 * Periodic hazard that spawns one chimney per activation at a random ground point inside the
 * camera view. It retries up to MaxGeyserPlacementAttempts times to avoid points within
 * ChimneyOverlapRadius of any player. If every attempt lands near a player, that cycle spawns
 * nothing. The spawned chimney gets a random event duration.
 */
using UnityEngine;

public class VolcanicHazard : PeriodicHazard
{
    private const float ChimneyOverlapRadius = 10f;
    private const int MaxGeyserPlacementAttempts = 10;


    public VolcanicChimney chimneyPrefab;


    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);

        chimneyPrefab.EnsurePreloaded(pool);
    }

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.Volcanic;
    }

    protected override System.Collections.IEnumerator HazardActivationCoroutine(int cycle)
    {
        Vector2 position = Vector2.zero;
        bool safe = false;

        for (int i = 0; i < MaxGeyserPlacementAttempts && !safe; i++)
        {
            position = RandomUtils.RandomPosition(Managers.Camera.GetCameraBounds());
            // Only x is kept from the random point, and y snaps to the ground there, so the
            // chimney sits on the terrain.
            position.y = Managers.Terrain.GetGroundAt(position.x, false);

            safe = !Managers.Players.OverlapsPlayer(position, ChimneyOverlapRadius);
        }

        if (safe)
        {
            VolcanicChimney chimney = Managers.Pool.PopFromPool<VolcanicChimney>(chimneyPrefab, transform);
            chimney.SetPosition(position);
            chimney.SetDuration(GetHazardDuration());

            yield return 0f;
        }
    }
}
