/*
 * Derives both recoil and attack direction from the variant's angle, as a unit vector.
 */
using System;
using UnityEngine;

[Serializable]
public class AngleAttackVariant : AttackVariant
{
	public int angle;

	public override Vector2 GetRecoil()
	{
		return ((float)angle).AngleToUnaryVector();
	}

	public override Vector2 GetDirectionVector()
	{
		return ((float)angle).AngleToUnaryVector();
	}
}
