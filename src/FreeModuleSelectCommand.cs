/*
 * A menu entry offering one module in the free module selection menu. The module is placed in a
 * cursor-located slot with no slot or form type, and that slot supplies the name and description.
 * Confirming hands the module to the menu for the confirming player.
 */
using UnityEngine;

public class FreeModuleSelectCommand : BaseCommand, IModuleCommand
{
    private FreeModuleSelectMenu _menu;
    private ModuleSlot _moduleSlot;

    public FreeModuleSelectCommand(FreeModuleSelectMenu menu, ModuleEnum module) : base(null)
    {
        _menu = menu;
        _moduleSlot = new ModuleSlot(ModuleLocationEnum.Cursor, ModuleSlotType.None, FormType.None);
        _moduleSlot.SetModule(module, 0f);
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _menu.OnFreeModuleSelected(playerSlot, _moduleSlot.GetModule());
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return _moduleSlot.GetName();
    }

    public override string GetDescription(int playerSlot)
    {
        return _moduleSlot.GetDescription();
    }

    public ModuleSlot GetModuleSlot()
    {
        return _moduleSlot;
    }
}
