/// <summary>
/// Sells one shop entry. The constructor copies the module at the given shop position into this
/// command's own Universal slot. Selecting the option only opens a confirmation prompt through the
/// parent menu. OnConfirmation then charges the scrap, moves the module into the player's cursor
/// and empties both this slot and the shop entry.
/// </summary>
public class ModuleBuyCommand : ModuleSlotCommand, IConfirmationNeededCommand
{
    private BaseSceneManager _sceneManager;

    private GameState _gameState;

    private BaseMenu _parentMenu;

    private int _position;

    public ModuleBuyCommand(BaseMenu parentMenu, int position)
        : base(new ModuleSlot(ModuleLocationEnum.Shop, ModuleSlotType.Universal, FormType.None))
    {
        _gameState = Managers.GameState;
        _sceneManager = Managers.Scene;

        _parentMenu = parentMenu;
        _position = position;
        // The module is copied with cooldown 0, and the shop list entry stays until a purchase
        // clears it.
        ModuleEnum module = _gameState.ShopBuyModules[position].GetModule();
        _moduleSlot.SetModule(module, 0);
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        string description = string.Empty;
        // An emptied slot, as after a purchase, gets an empty title instead of a name and price.
        if (_moduleSlot.IsEmpty() == false)
        {
            string cost = _moduleManager.GetBuyPrice(_moduleSlot.GetModule()).ToString();
            bool canAfford = CanAffordModule(playerSlot);
            if (canAfford == false)
            {
                cost = StringUtils.Highlight(cost, Colors.HighlightRedColor);
            }

            description = string.Format(ModuleStrings.BuyModuleDescriptionTitle, _moduleSlot.GetName(), cost);
        }
        return description;
    }

    public string GetConfirmationMessage(int playerSlot)
    {
        return string.Format(ModuleStrings.BuyModuleConfirmation, _moduleSlot.GetName(), _moduleManager.GetBuyPrice(_moduleSlot.GetModule()));
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CommandResultEnum result = CommandResultEnum.Fail;
        // The cursor must be empty so the bought module has somewhere to go. Ok here only means
        // the prompt opened; nothing is bought yet.
        if (_moduleMenuManager.GetModuleCursor(playerSlot).GetModuleSlot().IsEmpty() && ModuleEnumExtensionMethods.IsEmpty(_moduleSlot.GetModule()) == false && CanAffordModule(playerSlot) == true)
        {
            _parentMenu.RequestConfirmation(this, playerSlot);
            result = CommandResultEnum.Ok;
        }
        return result;
    }

    private bool CanAffordModule(int playerSlot)
    {
        return _sceneManager.GetScrap() >= _moduleManager.GetBuyPrice(_moduleSlot.GetModule());
    }

    public CommandResultEnum OnConfirmation(int playerSlot)
    {
        // Scrap is spent and the module is placed before Clear, because both read the module from
        // this command's slot.
        _sceneManager.SpendScrap(_moduleManager.GetBuyPrice(_moduleSlot.GetModule()));
        _moduleManager.SetModuleSeen(_moduleSlot.GetModule());
        ModuleCursor cursor = _moduleMenuManager.GetModuleCursor(playerSlot);
        cursor.GetModuleSlot().SetModule(_moduleSlot.GetModule(), 0);
        _moduleSlot.Clear();
        // The GameState entry at this position is cleared too, so the shop no longer lists the
        // bought module there.
        Managers.GameState.ShopBuyModules[_position].Clear();
        RefreshOption();
        cursor.Refresh();
        return CommandResultEnum.Transaction;
    }

    public bool SelectYesByDefault()
    {
        return true;
    }
}
