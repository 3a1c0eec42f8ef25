/*
 * Attack variant tied to a Direction, whose unit vector serves as both the recoil and the
 * direction.
 */
using System;
using UnityEngine;

[Serializable]
public class DirectionAttackVariant : AttackVariant
{
	public Direction direction;

	public override Vector2 GetRecoil()
	{
		return direction.EnumToUnaryVector();
	}

	public override Vector2 GetDirectionVector()
	{
		return direction.EnumToUnaryVector();
	}

}
