/*
 * Every faction except Players counts as hostile to players.
 */
using UnityEngine;

internal static class FactionEnumExtensionMethods
{
    public static bool IsPlayerHostile(this FactionEnum faction)
    {
        return faction != FactionEnum.Players;
    }
}
