/*
 * Holds shared animation clips assigned in the inspector and returns turret aim and shoot clips by
 * angle number, where the number indexes turretClips.
 */
using System;
using UnityEngine;

public class AnimationManager : BaseManager 
{
    public AnimationClip genericIdleAnimation;
    public AnimationClip genericFlipAnimation;

    /// <summary>
    /// One aim clip and one shoot clip per turret angle. The array index is the angle number.
    /// </summary>
    [Serializable]
    public class TurretClips
    {
        public AnimationClip aim;
        public AnimationClip shoot;
    }

    public TurretClips[] turretClips;

    /// <summary>
    /// Out-of-range numbers log an error and return null. Example: with 4 entries, angle 4 yields
    /// null and angle 3 yields a clip. Only the upper bound is checked, so a negative number
    /// reaches the array index and throws.
    /// </summary>
    public AnimationClip GetGenericTurretAimClip(int nAngle)
    {
        AnimationClip result = null;
        if (nAngle >= turretClips.Length)
            Log.Err("No generic turret angle with number " + nAngle + ". Create more in the turret animator and/or assign them to the AnimationManager.");
        else
            result = turretClips[nAngle].aim;
        
        return result;
    }
    
    public AnimationClip GetGenericTurretShootClip(int nAngle)
    {
        AnimationClip result = null;
        if (nAngle >= turretClips.Length)
            Log.Err("No generic turret angle with number " + nAngle + ". Create more in the turret animator and/or assign them to the AnimationManager.");
        else
            result = turretClips[nAngle].shoot;
        
        return result;
    }
}
