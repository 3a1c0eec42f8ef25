/*
 * Non-periodic hazard that only reports its type and hands out its assigned foreground prefab.
 */
using UnityEngine;

public class QuicksandHazard : BaseHazard
{
    public SceneForeground foreground;


    public override HazardEnum GetHazardType()
    {
        return HazardEnum.Quicksand;
    }

    public override SceneForeground GetForegroundPrefab()
    {
        return foreground;
    }
}
