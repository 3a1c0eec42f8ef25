using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placeholder player that only shows the Calsatia choice menu and is replaced by a real player
/// once a choice is made.
/// </summary>
public class MidGameCalsatiaSelectPlayer : BasePlayer, ICalsatiaSelectPlayer {
    public MidGameCalsatiaSelectMenu midGameCalsatiaSelectMenuPrefab;

    private MidGameCalsatiaSelectMenu _menu;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);
        midGameCalsatiaSelectMenuPrefab.EnsurePreloaded(pool, instances);
    }

    protected override void Initialize() {
        base.Initialize();

        _menu = Managers.Canvas.CreateUI(UILayerEnum.CalsatiaSelectMenu, midGameCalsatiaSelectMenuPrefab);
        _menu.SetPlayer(this);

        _sceneManager.SetPlayState(PlayStateEnum.NewPlayer);
    }

    public void OnCalsatiaChosen(CalsatiaType calsatia) {
        // A player picked mid-game always gets the AlienHumanoid pilot type.
        _playerState.SetPlayerType(calsatia, PilotType.AlienHumanoid);
        _playerState.Initialize(SpawnCauseEnum.Player_CalsatiaSelected);
        // The replacement is spawned before this placeholder removes itself, so the slot is never
        // left empty.
        _playersManager.ReplacePlayer(_playerState.playerSlot, SpawnCauseEnum.Player_CalsatiaSelected);
        Remove(RemoveReasonEnum.Reinitialization);
        Managers.Pause.CloseNewInputMenu();
        _playersManager.RecordPlayerStart(_playerState);
    }

    public override void Remove(RemoveReasonEnum reason) {
        Destroy(_menu.gameObject);
        base.Remove(reason);
    }

    protected override PlayerUIType GetUiType() {
        return PlayerUIType.None;
    }

    public override void GetUsedPalettes(CalsatiaType calsatia, List<int> usedPalettes) { }

    protected void OnEnable() {
        Managers.Event.onSceneChange += OnSceneChange;
    }

    protected void OnDisable() {
        Managers.Event.onSceneChange -= OnSceneChange;
    }

    /*
     * If this player has been added to the GameStats, but this scene is no longer an alien selection scene,
     * that means that the player has configured input, but quit before selecting an alien.
     * We can't allow this player to continue its life as a hollow shell of itself, it has to be erased.
     */
    private void OnSceneChange() {
        // Reverses the credit spent when this player joined: one consumed credit is returned to
        // the pool of credits.
        _gameState.PlayerStates.Remove(_playerState);
        _gameState.ConsumedCredits--;
        _gameState.Credits++;
    }
}
