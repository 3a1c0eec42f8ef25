/*
 * Says which attack range types can be blocked: all except Debuff and Environment.
 */
using System;
using UnityEngine;

public static class AttackRangeTypeExtensions
{
    public static bool IsBlockable(this AttackRangeType range)
    {
        return (range != AttackRangeType.Debuff
            && range != AttackRangeType.Environment);
    }
}
