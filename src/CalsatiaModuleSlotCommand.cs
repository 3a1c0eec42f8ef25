/// <summary>
/// A module slot menu entry tied to one player slot and one calsatia form index. Player-owned slots
/// can be selected only by the player whose slot index was given at construction, and other slots
/// by anyone. When the slot holds no module, the base description is used as a format string and
/// filled with the form name of the owner's calsatia.
/// </summary>
public class CalsatiaModuleSlotCommand : ModuleSlotCommand
{
    protected int _playerSlot;
    protected int _formIndex;

    public CalsatiaModuleSlotCommand(ModuleSlot moduleSlot, int playerSlot, int formIndex) : base(moduleSlot)
    {
        _playerSlot = playerSlot;
        _formIndex = formIndex;
    }

    public override bool IsSelectable(int playerSlot)
    {
        bool selectable = true;
        if (_moduleSlot.IsPlayerModuleSlot())
        {
            selectable = _playerSlot == playerSlot;
        }
        return selectable;
    }

    public override string GetDescription(int playerSlot)
    {
        string description = base.GetDescription(playerSlot);
        if (_moduleSlot.GetModule().IsEmpty())
        {
            // The form name comes from the slot owner's calsatia, not from the player who is
            // viewing it.
            PlayerState playerState = Managers.GameState.GetPlayerState(_playerSlot);
            string calsatiaFormName = LocalizationUtils.GetCalsatiaFormName(playerState.calsatiaType, _formIndex);
            description = string.Format(description, calsatiaFormName);
        }
        return description;
    }
}
