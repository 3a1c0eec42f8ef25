/// <summary>
/// Shows one module in the codex, in a Passive or Core slot chosen from the module. If the module
/// allows it, choosing the entry makes the codex menu change form. Whether that is allowed is
/// decided once in the constructor. SetForm then updates the slot's form and refreshes the option
/// so its name and description follow.
/// </summary>
internal class ModuleCodexCommand : BaseCommand, IModuleCommand, ICommand
{
    private ModuleSlot _moduleSlot;
    private ModuleCodexMenu _menu;
    private bool _canChangeForm;

    public ModuleCodexCommand(ModuleEnum module, ModuleCodexMenu menu)
    {
        _menu = menu;
        _moduleSlot = new ModuleSlot(ModuleLocationEnum.Codex, ModuleEnumExtensionMethods.IsPassive(module) ? ModuleSlotType.Passive : ModuleSlotType.Core, FormType.Humanoid);
        _moduleSlot.SetModule(module, 0);
        _canChangeForm = ModuleEnumExtensionMethods.CanChangeForm(_moduleSlot.GetModule());
        // A module that can change form still cannot while its slot reports Locked, so a locked
        // module never shows its other form.
        if (_canChangeForm == true)
        {
            UnlockStateEnum unlockState = _moduleSlot.GetUnlockState();
            _canChangeForm = unlockState != UnlockStateEnum.Locked;
        }
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CommandResultEnum result = CommandResultEnum.None;
        if (CanChangeForm() == true)
        {
            _menu.ChangeForm();
            result = CommandResultEnum.Ok;
        }
        return result;
    }

    public void SetForm(FormType formType)
    {
        _moduleSlot.characterForm = formType;
        
        RefreshOption();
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

    public bool CanChangeForm()
    {
        return _canChangeForm;
    }
}
