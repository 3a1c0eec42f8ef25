/*
 * Offers a reassign-controllers option, only when at least one player exists, followed by a resume
 * option. The list is rebuilt on every OpenMenu call. The reassign menu is created once in
 * Initialize and handed to the reassign command. Exit asks the pause manager to close this menu
 * and reports Cancel.
 */
using UnityEngine;

public class NewInputMethodMenu : SinglePlayerMenu
{
    public TextMenuOption optionPrefab;
    public InputMethodReassignMenu inputReassignMenuPrefab;

    private PlayersManager _playersManager;

    private InputMethodReassignMenu _inputReassignMenu;

    protected override void Initialize()
    {
        base.Initialize();
        _playersManager = Managers.Players;
        _pool.EnsurePreloaded(optionPrefab);

        _inputReassignMenu = Managers.Canvas.CreateUI<InputMethodReassignMenu>(UILayerEnum.SystemUI, inputReassignMenuPrefab, false);
    }
    public void OpenMenu()
    {
        // OpenMenu may be the first call made on this menu, so initialization is forced before
        // options are touched.
        EnsureInitialized();
        SelectItem(0);
        UpdateOptions();

        SetGameObjectActive(true);
    }
    private void UpdateOptions()
    {
        // Old options are removed so that repeated openings don't accumulate entries.
        ClearOptions();

        if (_gameState.GetPlayerCount() > 0)
            this.AddOptionFromPrefab<TextMenuOption>(optionPrefab, new ReassignControllersCommand(this, _inputReassignMenu));

        this.AddOptionFromPrefab<TextMenuOption>(optionPrefab, new ResumeCommand(this));
    }
    public override CommandResultEnum Exit(int playerSlot)
    {
        Managers.Pause.CloseNewInputMenu();
        return CommandResultEnum.Cancel;
    }
    // Overriden methods

    public override bool CanMove()
    {
        return true;
    }
    public override MenuTypeEnum GetMenuType() { return MenuTypeEnum.NewInputMethod; }
}
