/*
 * Reads each ammo type's cap from PlayerInfo and tests a player's current count against it.
 */
using UnityEngine;

public static class PlayerUtils
{
	public static int GetMaxAmmo(PlayerState player, PlayerInfo info, int ammoType)
	{
		return info.ammoInfo[ammoType].baseMax;
	}

	public static bool IsAtMaxAmmo(PlayerState player, PlayerInfo info, int ammoType)
	{
		// Uses >= so counts above the cap also count as full.
		return player.ammo[ammoType] >= PlayerUtils.GetMaxAmmo(player, info, ammoType);
	}
}
