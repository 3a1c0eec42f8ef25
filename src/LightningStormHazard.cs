/*
 * Periodic hazard that fires lightnings shots on each activation. They come from a point above the
 * horizontal centre of the camera view, cameraYMargin over its top edge. Preloading also preloads
 * the gun's pooled objects.
 */
using UnityEngine;

public class LightningStormHazard : PeriodicHazard
{
    public BaseGun lightningGun;

    public DiffInt lightnings;
    public float cameraYMargin = 20f;


    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);

        lightningGun.EnsurePreloaded(pool, instances);
    }

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.LightningStorm;
    }

    protected override System.Collections.IEnumerator HazardActivationCoroutine(int cycle)
    {
        // All strikes in one cycle are fired in the same frame from the same point.
        for (int i = 0; i < lightnings; i++)
        {
            LightningStrike();
        }

        yield return 0f;
    }

    private void LightningStrike()
    {
        Bounds cameraBounds = Managers.Camera.GetCameraBounds();

        Vector2 position = new Vector2(cameraBounds.center.x, cameraBounds.max.y + cameraYMargin);
        lightningGun.SetPosition(position);

        lightningGun.Shoot(180);
    }
}
