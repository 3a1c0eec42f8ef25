/// <summary>
/// Sells whatever module the player's module cursor holds, not anything in this command's own slot.
/// That slot stays an empty Universal slot in the Sell location and is only handed out by
/// GetModuleSlot. CanPerform lets the confirmation flow go ahead only while the cursor holds a
/// module. The description and confirmation text quote that module's name and sell price.
/// OnConfirmation adds the price to the scene's scrap and empties the cursor.
/// </summary>
public class ModuleSellCommand : BaseConfirmationNeededCommand, IModuleCommand
{
    private ModuleManager _moduleManager;
    private ModuleMenuManager _moduleMenuManager;

    private ModuleSlot _moduleSlot;

    public ModuleSellCommand(BaseMenu parentMenu, UnityEngine.Sprite icon)
        : base(parentMenu, icon)
    {
        _moduleManager = Managers.Module;
        _moduleMenuManager = Managers.ModuleMenu;

        _moduleSlot = new ModuleSlot(ModuleLocationEnum.Sell, ModuleSlotType.Universal, FormType.None);
    }

    public override string GetName()
    {
        return ModuleStrings.SellModuleDescriptionTitle;
    }

    public override string GetDescription(int playerSlot)
    {
        string descriptionSpecific;
        ModuleSlot cursorSlot = GetCursorModuleSlot(playerSlot);
        // With nothing held, a generic sell description replaces the name and price.
        if (cursorSlot.IsEmpty() == true)
        {
            descriptionSpecific = ModuleStrings.SellModuleDescription;
        }
        else
        {
            ModuleEnum module = cursorSlot.GetModule();
            descriptionSpecific = string.Format(ModuleStrings.SellModuleDescriptionSpecific, cursorSlot.GetName(), _moduleManager.GetSellPrice(module));
        }
        return descriptionSpecific;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        ModuleSlot cursorSlot = GetCursorModuleSlot(playerSlot);
        ModuleEnum module = cursorSlot.GetModule();
        return string.Format(ModuleStrings.SellModuleConfirmation, cursorSlot.GetName(), _moduleManager.GetSellPrice(module));
    }

    public ModuleSlot GetModuleSlot()
    {
        return _moduleSlot;
    }

    public override bool CanPerform(int playerSlot)
    {
        return GetCursorModuleSlot(playerSlot).IsEmpty() == false;
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        ModuleSlot cursorSlot = GetCursorModuleSlot(playerSlot);

        // The price is read before Clear, which would otherwise leave no module to price. The
        // cursor is refreshed afterwards so its display matches the emptied slot.
        Managers.Scene.AddScrap(_moduleManager.GetSellPrice(cursorSlot.GetModule()), false);
        cursorSlot.Clear();
        _moduleMenuManager.GetModuleCursor(playerSlot).Refresh();
        return CommandResultEnum.Transaction;
    }

    public override bool SelectYesByDefault()
    {
        return true;
    }

    private ModuleSlot GetCursorModuleSlot(int playerSlot)
    {
        return _moduleMenuManager.GetModuleCursor(playerSlot).GetModuleSlot();
    }
}
