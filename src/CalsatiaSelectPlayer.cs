/*
 * Runs one slot's stand on the calsatia select screen. Highlighting a calsatia rewrites the
 * state's type and updates the displayed sprite, offset and palettes. Choosing one resolves
 * palette conflicts, initializes the state, changes that slot's cursor movement, hides the arrows
 * and tells the spaceship scene this player is ready to leave. It expects the scene manager to be
 * a SpaceshipSceneManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalsatiaSelectPlayer : BaseImmobilePlayer, ICalsatiaSelectPlayer
{
	protected override void Initialize()
	{
		base.Initialize();
		this._playerInfoManager = Managers.PlayerInfo;
		this._spaceshipSceneManager = (SpaceshipSceneManager)this._sceneManager;
		// The base local position is captured once, so each highlight offsets from it instead of
		// adding up.
		this._calsatiaLocalPosition = this.calsatiaSprite.transform.localPosition;
		this.arrows.SetActive(true);
	}

	public void OnCalsatiaHighlighted(CalsatiaType calsatiaType)
	{
		CalsatiaInfo calsatiaInfo = this._playerInfoManager.GetCalsatiaInfo(calsatiaType);
		// The type is written before the palettes are applied so both sprites read the new
		// calsatia and the AlienHumanoid pilot.
		this._playerState.SetPlayerType(calsatiaType, PilotType.AlienHumanoid);
		this.calsatiaSprite.SetSprite(calsatiaInfo.serviceStationSprite);
		this.calsatiaSprite.SetPalettes(this._playerState, false);
		this.calsatiaSprite.transform.localPosition = this._calsatiaLocalPosition + (Vector3)calsatiaInfo.serviceStationOffset;
		this.pilotSprite.SetPalettes(this._playerState, true);
	}

	public void OnCalsatiaChosen(CalsatiaType calsatia)
	{
		// Palette conflicts are settled before the state is initialized and recorded as a player
		// start.
		this.calsatiaSprite.SolvePaletteConflicts(calsatia);
		this._playerState.Initialize(SpawnCauseEnum.Player_CalsatiaSelected);
		this._calsatiaSelected = true;
		this._spaceshipSceneManager.GetCalsatiaSelectMenu().cursors.EnableMovement(this._playerState.playerSlot, false, true);
		this.arrows.SetActive(false);
		this._playersManager.RecordPlayerStart(this._playerState);
		this._spaceshipSceneManager.ReadyToLeave(this);
	}

	public void CyclePalette(int offset)
	{
		this.calsatiaSprite.CyclePalette(offset);
	}

	protected override PlayerUIType GetUiType()
	{
		return PlayerUIType.None;
	}

	public override void GetUsedPalettes(CalsatiaType calsatia, List<int> usedPalettes)
	{
		// Until a calsatia is chosen, this player reports no palette, so players still browsing
		// don't count toward clashes.
		if (this._calsatiaSelected)
		{
			base.GetUsedPalettes(calsatia, usedPalettes);
		}
	}

	public PlayerPaletteSprite calsatiaSprite;

	public PlayerPaletteSprite pilotSprite;

	public GameObject arrows;

	private PlayerInfoManager _playerInfoManager;

	private SpaceshipSceneManager _spaceshipSceneManager;

	private Vector3 _calsatiaLocalPosition;

	private bool _calsatiaSelected;
}
