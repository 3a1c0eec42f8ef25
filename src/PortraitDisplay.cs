/*
 * Shows the player's small portrait with their palettes, and reports its size straight from its
 * rect transform for layout.
 */
using UnityEngine;

public class PortraitDisplay : BaseDisplay
{
	public PlayerPaletteSprite portrait;

	public void SetPlayer(BasePlayer player)
	{
		PlayerState playerState = player.GetState();
		// A player whose type is Unknown leaves the previously shown portrait in place.
		if (playerState.calsatiaType != CalsatiaType.Unknown)
		{
			PlayerInfo playerInfo = Managers.PlayerInfo.GetPlayerInfo(playerState);
			portrait.SetPalettes(playerState);
			portrait.SetSprite(playerInfo.smallPortrait);
		}
	}

	public override Vector2 GetSize()
	{
		return _rectTransform.sizeDelta;
	}
}
