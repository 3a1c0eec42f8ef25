/*
 * Gun that adds only an editor origin transform and angle on top of BaseGun.
 */
using UnityEngine;

public class MorningStarGun : BaseGun
{
    #region Editor

    public Transform origin;
    public float angle;

    #endregion

}
