/// <summary>
/// Unlock-menu entry for one module. It builds a ModuleSlot in the Unlocks location that holds the
/// module, and the name, description and price are read from it. Buying unlocks the module through
/// the module manager, and GetModuleSlot exposes the slot to IModuleCommand users.
/// </summary>
class UnlockModuleCommand : BaseUnlockCommand, IModuleCommand
{
    private ModuleSlot _moduleSlot;
    private ModuleManager _moduleManager;

    public UnlockModuleCommand(UnlocksMenu parentMenu, ModuleEnum module)
        : base(parentMenu)
    {
        _moduleManager = Managers.Module;

        // Passive modules go into a passive slot and all others into a calsatia slot, with no
        // form.
        _moduleSlot = new ModuleSlot(
            ModuleLocationEnum.Unlocks,
            module.IsPassive() ? ModuleSlotType.Passive : ModuleSlotType.Calsatia,
            FormType.None);
        _moduleSlot.SetModule(module);
    }

    protected override void PerformUnlock()
    {
        _moduleManager.UnlockModule(_moduleSlot.GetModule());
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        return string.Format(ModuleStrings.UnlockModuleDescriptionTitle, _moduleSlot.GetName(), GetPriceString());
    }

    protected override int GetUnlockCost()
    {
        // The price is read from the module itself.
        return _moduleSlot.GetModule().GetUnlockCost();
    }

    public override string GetDescription(int playerSlot)
    {
        return _moduleSlot.GetDescription();
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        // The confirmation shows the raw cost, while the title uses GetPriceString.
        return string.Format(ModuleStrings.UnlockModuleConfirmation, _moduleSlot.GetName(), GetUnlockCost());
    }

    public ModuleSlot GetModuleSlot()
    {
        return _moduleSlot;
    }
}
