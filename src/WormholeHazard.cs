/*
 * Periodic hazard that pops two wormholes on each activation, places them apart inside the camera
 * view and links each to the other. Both are removed after a random event duration. Placement
 * shrinks the camera bounds by ScreenMargin. It rerolls both points, up to MaxPlacementAttempts
 * times, until they are more than MinWormholeDistance apart, and keeps the last pair even if it is
 * still too close.
 */
using UnityEngine;

public class WormholeHazard : PeriodicHazard
{
    private const float GroundMargin = 5f;
    private const float GroundSpawnOffset = 20f;
    private const float ScreenMargin = 5f;
    private const float MinWormholeDistance = 10f;
    private const int MaxPlacementAttempts = 10;


    public Wormhole wormholePrefab;

    private TerrainManager _terrainManager;


    protected override void Initialize()
    {
        base.Initialize();

        _terrainManager = Managers.Terrain;
    }

    protected override System.Collections.IEnumerator HazardActivationCoroutine(int cycle)
    {
        Wormhole wormhole1 = _pool.PopFromPool<Wormhole>(wormholePrefab);
        Wormhole wormhole2 = _pool.PopFromPool<Wormhole>(wormholePrefab);

        SetWormholePositions(wormhole1, wormhole2);
        // Each wormhole's exit is the other one, so objects can travel both ways.
        wormhole2.SetExit(wormhole1);
        wormhole1.SetExit(wormhole2);

        // Both wormholes stay active for one event duration. Because the base loop waits on this
        // coroutine, the next interval begins only after removal is requested.
        yield return new WaitForSeconds(GetHazardDuration());

        wormhole1.Remove(RemoveReasonEnum.TimeOut);
        wormhole2.Remove(RemoveReasonEnum.TimeOut);
    }

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.Wormhole;
    }

    private void SetWormholePositions(Wormhole wormhole1, Wormhole wormhole2)
    {
        Bounds wormholeBounds = Managers.Camera.GetCameraBounds();
        wormholeBounds.Expand(-ScreenMargin);

        Vector2 pos1, pos2;
        int placementCounter = 0;
        bool farEnough;

        do
        {
            pos1 = this.GenerateWormholePosition(wormholeBounds, true);
            pos2 = this.GenerateWormholePosition(wormholeBounds, false);

            farEnough = (pos1 - pos2).magnitude > MinWormholeDistance;
            placementCounter++;
        }
        while (!farEnough && placementCounter < MaxPlacementAttempts);

        wormhole1.SetPosition(pos1);
        wormhole2.SetPosition(pos2);
    }

    private Vector2 GenerateWormholePosition(Bounds bounds, bool ground)
    {
        Vector2 pos = RandomUtils.RandomPosition(bounds);

        if (ground)
        {
            // Pulling the first point 20 down, combined with the clamp below, biases it toward the
            // ground. A random y of 12 over ground at 0 becomes -8 and is then raised to 5.
            pos += Vector2.down * GroundSpawnOffset;
        }

        // Keeps every wormhole at least GroundMargin above the terrain at its x.
        pos.y = Mathf.Max(pos.y, _terrainManager.GetGroundAt(pos.x) + GroundMargin);

        return pos;
    }
}
