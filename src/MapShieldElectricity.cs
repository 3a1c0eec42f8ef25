/*
 * Electricity sprite whose discharge stops as soon as the current segment position leaves the
 * bounds given to SetBounds. The hot spot and fork counts are exposed settings.
 */
using UnityEngine;

public class MapShieldElectricity : ElectricitySprite {
    //Properties
    [TooltipAttribute("Number of different points of origin per electricity discharge.")]
    public int electricityHotSpots = 3;
    [TooltipAttribute("Number of electricity chains spawning from each point.")]
    public int electricityForks = 2;

    Bounds _bounds;

    public void SetBounds(Bounds bounds) {
        _bounds = bounds;
    }

    protected override bool ShouldStop() {
        return !_bounds.Contains(_segmentPosition); 
    }
}
