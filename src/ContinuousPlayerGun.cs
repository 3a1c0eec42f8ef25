/*
 * Player gun that, once started, fires repeatedly at a fixed rate from a coroutine until stopped.
 * The direction is either the fixed editor angle or the vector toward or away from a reference
 * transform, mirrored when the gun faces left. Stopping clears a flag and bumps a counter. Each
 * coroutine remembers the counter value it started with, so a stop ends every loop begun before
 * it, even if shooting restarts right away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContinuousPlayerGun : PlayerGun
{
    #region Constants

    /// <summary>
    /// With the fire-rate spread type, the rate is multiplied by this. For example, 2 shots/s
    /// becomes 1.2, and the wait grows from 0.5 s to about 0.83 s.
    /// </summary>
    private const float SpreadFireRateReductionFactor = 0.6f;

    #endregion

    #region Editor

    [Tooltip("The default shooting angle used, if angleReference is null.")]
    public int angle = 90;
    [Tooltip("Point of reference to determine the shooting direction.")]
    public Transform angleReference;
    [Tooltip("Shots will be fired towards the reference if false, away from the reference if true.")]
    public bool invertAngle = false;
    [Tooltip("Rate of fire")]
    public float shotsPerSecond = 1f;

    #endregion

    #region Fields

    private IEntity _entity;
    private bool _keepShooting;
    private int _stopCount;

    #endregion

    #region Virtual Methods

    protected override void Initialize()
    {
        base.Initialize();
        _entity = GetEmplacement().GetRootEntity();
    }

    /// <summary>
    /// The angle argument is ignored; the direction is worked out for each shot inside
    /// ShootCoroutine.
    /// </summary>
    public override void StartShooting(int angle, bool freeShot = false)
    {
        _keepShooting = true;
        StartCoroutine(ShootCoroutine());
    }

    public override void StopShooting()
    {
        _keepShooting = false;
        _stopCount++;
    }

    #endregion

    #region Shoot Methods

    private IEnumerator ShootCoroutine()
    {
        int stopCount = _stopCount;
        float effectiveShotsPerSecond = shotsPerSecond;
        if (_effectiveSpreadType == SpreadType.Spread_FireRateReduction)
        {
            effectiveShotsPerSecond *= SpreadFireRateReductionFactor;
        }
        // The interval is fixed when the coroutine starts, so later changes to the rate or spread
        // type apply only after a restart.
        WaitForSeconds wait = new WaitForSeconds(1f / effectiveShotsPerSecond);
        while (_keepShooting && stopCount == _stopCount)
        {
            // During hit stop no shot fires but the wait still runs, so that tick is skipped
            // rather than delayed.
            if (!_entity.GetState().IsInHitStop())
            {
                int effectiveAngle = angle;
                if (angleReference != null)
                {
                    Vector2 vector = angleReference.position - transform.position;
                    if (invertAngle) vector *= -1f;
                    // The vector is mirrored when facing left before conversion to a 0–360 angle,
                    // which is then truncated to an int.
                    vector = VectorExtensions.FlipIfNeeded(vector, !IsFacingRight());
                    effectiveAngle = (int)DirectionUtils.VectorToAngle360(vector);
                }
                Shoot(effectiveAngle, false, true);
            }
            yield return wait;
        }
    }

    #endregion
}
