/*
 * Moves the scene's play state between playing, paused and the new-input-method states, and shows
 * or hides the matching menus, which Start creates hidden. The new-input menu records whether it
 * interrupted a pause by using the PausedPlusNewPlayer state, so closing it returns to Paused or
 * Playing as appropriate.
 */
using UnityEngine;
using Rewired;

public class PauseManager : BaseManager
{
    public PauseMenu pauseMenuPrefab;
    public NewInputMethodMenu newInputMethodMenuPrefab;

    protected PauseMenu _pauseMenu;
    protected NewInputMethodMenu _newInputMethodMenu;
    
    private BaseSceneManager _sceneManager;
    private PlayersManager _playersManager;


    protected override void Initialize()
    {
        base.Initialize();
        _sceneManager = Managers.Scene;
        _playersManager = Managers.Players;
    }

    protected virtual void Start()
    {
        _pauseMenu = Managers.Canvas.CreateUI<PauseMenu>(UILayerEnum.Menu, pauseMenuPrefab, false);
        _newInputMethodMenu = Managers.Canvas.CreateUI<NewInputMethodMenu>(UILayerEnum.SystemUI, newInputMethodMenuPrefab, false);
    }

    /// <summary>
    /// Does nothing and returns false unless the game is playing. Otherwise it binds the menu to
    /// the requesting slot's player, sends haptic feedback to that slot, pauses, and shows the menu
    /// with its first item selected.
    /// </summary>
    public bool OpenPauseMenu(int playerSlot)
    {
        bool result = false;

        if (_sceneManager.GetPlayState().Equals(PlayStateEnum.Playing))
        {
            BasePlayer player = _playersManager.GetPlayer(playerSlot, true);
            _pauseMenu.SetPlayer(player);

            Managers.Haptics.OnMenuCommand(CommandResultEnum.Ok, playerSlot);

            _sceneManager.SetPlayState(PlayStateEnum.Paused);
            _pauseMenu.SelectItem(0);
            _pauseMenu.SetGameObjectActive(true);
            result = true;
        }

        return result;
    }

    // NOTE: Although _playersManager.GetPlayer is used, the close menu isn't different per player.
    public void ClosePauseMenu()
    {
        // Always sets Playing, whatever the previous state was.
        _sceneManager.SetPlayState(PlayStateEnum.Playing);
        _pauseMenu.SetGameObjectActive(false);
    }




    public void OpenNewInputMenu()
    {
        // Any state other than Paused, PausedPlusNewPlayer included, becomes NewPlayer.
        if(_sceneManager.GetPlayState() == PlayStateEnum.Paused)
        {
            _sceneManager.SetPlayState(PlayStateEnum.PausedPlusNewPlayer);
        }
        else
        {
            _sceneManager.SetPlayState(PlayStateEnum.NewPlayer);
        }

        _newInputMethodMenu.OpenMenu();
    }

    public void CloseNewInputMenu()
    {
        // Any state other than PausedPlusNewPlayer resumes to Playing.
        if(_sceneManager.GetPlayState() == PlayStateEnum.PausedPlusNewPlayer)
        {
            _sceneManager.SetPlayState(PlayStateEnum.Paused);
        }
        else
        {
            _sceneManager.SetPlayState(PlayStateEnum.Playing);
        }
        
        _newInputMethodMenu.SetGameObjectActive(false);
    }
}
