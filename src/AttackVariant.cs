/*
 * Holds an attack's normal and no-ammo clips; recoil defaults to right and direction to zero.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackVariant
{
    public AnimationClip animation;
	public AnimationClip noAmmoAnimation;

	public virtual Vector2 GetRecoil()
	{
		return Vector2.right;
	}

	public virtual Vector2 GetDirectionVector()
	{
		return Vector2.zero;
	}

}
