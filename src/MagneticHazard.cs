/*
 * Background hazard whose activation factor scales both bullet magnetism and background scroll
 * velocity. Only cycle 0 is positive, and every later cycle negates both values. For example,
 * factor 0.5 on cycle 1 gives magnetism -0.5 and reverses the scroll direction at half speed.
 */
using UnityEngine;

public class MagneticHazard : BackgroundPeriodicHazard
{
    public Vector2 backgroundScrollVelocity;

    private PhysicsManager _physicsManager;


    protected override void Initialize()
    {
        base.Initialize();
        
        _physicsManager = Managers.Physics;
    }

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.Magnetic;
    }

    protected override void SetActivation(int cycle, bool activating, float activationFactor)
    {
        base.SetActivation(cycle, activating, activationFactor);

        bool positive = cycle == 0;

        _physicsManager.SetBulletMagnetism(positive ? activationFactor : -activationFactor);

        SetScrollingVelocity((activationFactor * backgroundScrollVelocity) * (positive ? 1f : -1f));
    }
}
