/*
 * Background hazard that also scales world gravity and background scrolling at each fade step,
 * using the activation factor. Cycle 0 temporarily reverses gravity; every other cycle lerps
 * gravity from normal toward maxGravity.
 */
using UnityEngine;

public class GravityStormHazard : BackgroundPeriodicHazard
{
    #region Editor

    public float maxGravity;
    public float maxReverseGravity;
    public Vector2 backgroundScrollVelocity;

    #endregion

    #region Fields

    private PhysicsManager _physicsManager;

    #endregion

    #region Methods

    protected override void Initialize()
    {
        base.Initialize();
        _physicsManager = Managers.Physics;
    }

    #endregion

    #region Behaviour

    protected override void SetActivation(int cycle, bool activating, float activationFactor)
    {
        base.SetActivation(cycle, activating, activationFactor);
        float gravity;
        // The base class has already wrapped the cycle, so cycle 0 is the first background.
        bool reversing = cycle == 0;
        if (!reversing)
        {
            gravity = Mathf.Lerp(1f, maxGravity, activationFactor);
        }
        else if (!activating)
        {
            // Deactivation runs the factor from 1 down to 0, so gravity climbs back from 0 to the
            // normal 1.
            gravity = Mathf.Lerp(1f, 0f, activationFactor);
        }
        else if (activationFactor < 0.5f)
        {
            // Activating a reversal goes from 1 to maxReverseGravity over the first half, then
            // from there to 0. For example, factor 0.25 gives the midpoint of 1 and
            // maxReverseGravity.
            gravity = Mathf.Lerp(1f, maxReverseGravity, activationFactor * 2f);
        }
        else
        {
            gravity = Mathf.Lerp(maxReverseGravity, 0f, (activationFactor - 0.5f) * 2f);
        }
        _physicsManager.SetGravityFactor(gravity);
        // Scroll speed grows with the factor, and the direction is opposite for reversal and for
        // other cycles.
        SetScrollingVelocity(activationFactor * backgroundScrollVelocity * (reversing ? 1f : -1f));
    }

    #endregion

    #region Virtual Methods

    public override HazardEnum GetHazardType()
    {
        return HazardEnum.GravityStorm;
    }

    #endregion
}
