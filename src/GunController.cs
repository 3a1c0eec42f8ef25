/*
 * Forwards shoot commands to a gun. After SetAngle, single shots always use the locked angle,
 * while StartShooting still passes the given angle.
 */
using UnityEngine;

public class GunController : SafeBehaviour
{
    #region Editor

    public BaseGun gun;

    #endregion

    #region Fields

    private bool _isAngleLocked = false;
    private int _lockedAngle = 0;

    #endregion

    #region Methods

    public void Shoot(int angle)
    {
        gun.Shoot(_isAngleLocked ? _lockedAngle : angle, false, true);
    }

    public void StartShooting(int angle)
    {
        gun.StartShooting(angle, false);
    }

    public void StopShooting()
    {
        gun.StopShooting();
    }

    public void SetAngle(int angle)
    {
        // Nothing in this class clears the lock once it is set.
        _isAngleLocked = true;
        _lockedAngle = angle;
    }

    #endregion
}
