/// <summary>
/// Applies a player state's palettes to every PlayerPaletteSprite under this object; the sprites
/// are collected once in Initialize.
/// </summary>
public class PlayerPaletteSpriteGroup : SafeBehaviour
{
	protected override void Initialize()
	{
		base.Initialize();
		this._sprites = base.GetComponentsInChildren<PlayerPaletteSprite>();
	}

	public void SetPlayerState(PlayerState playerState, CalsatiaType playerType = CalsatiaType.Unknown, bool isPilot = false)
	{
		for (int i = 0; i < this._sprites.Length; i++)
		{
			this._sprites[i].SetPalettes(playerState);
		}
	}

	private PlayerPaletteSprite[] _sprites;
}
