/// <summary>
/// One module slot in the module menu; selecting it moves modules between the slot and the player's
/// module cursor. With an empty cursor, the slot's module is picked up. Otherwise the cursor's
/// module is swapped with this slot. Afterwards both the option and the cursor are refreshed.
/// </summary>
public class ModuleSlotCommand : BaseCommand, IModuleCommand
{
    protected ModuleManager _moduleManager;
    protected ModuleMenuManager _moduleMenuManager;
    protected ModuleSlot _moduleSlot;

    public ModuleSlotCommand(ModuleSlot moduleSlot)
    {
        _moduleManager = Managers.Module;
        _moduleMenuManager = Managers.ModuleMenu;
        _moduleSlot = moduleSlot;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        ModuleCursor cursor = _moduleMenuManager.GetModuleCursor(playerSlot);

        CommandResultEnum result;
        ModuleSlot cursorSlot = cursor.GetModuleSlot();
        // The module and its cooldown are copied and this slot is cleared. This happens even when
        // this slot was empty too, and Pick is still returned. A refused swap returns Fail.
        if (cursorSlot.IsEmpty() == true)
        {
            cursorSlot.SetModule(_moduleSlot.GetModule(), _moduleSlot.GetCooldown());
            this.GetSlot().Clear();
            result = CommandResultEnum.Pick;
        }
        else if (cursorSlot.Swap(this.GetSlot()) == true)
        {
            result = CommandResultEnum.Put;
        }
        else
        {
            result = CommandResultEnum.Fail;
        }

        RefreshOption();
        cursor.Refresh();

        return result;
    }

    public override string GetName()
    {
        return _moduleSlot.GetName();
    }

    public override string GetDescription(int playerSlot)
    {
        return _moduleSlot.GetDescription();
    }

    public ModuleSlot GetSlot()
    {
        return _moduleSlot;
    }

    public override UnityEngine.Sprite GetIcon()
    {
        UnityEngine.Sprite sprite = null;
        if (_moduleSlot.IsEmpty() == false)
        {
            sprite = _moduleManager.GetModuleIcon(_moduleSlot, false);
        }
        return sprite;
    }

    public ModuleSlot GetModuleSlot()
    {
        return _moduleSlot;
    }
}
