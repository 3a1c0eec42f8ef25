/*
 * Sells one colour palette for one calsatia in the unlocks menu, at a cost fixed when the command
 * is built. The constructor stores the menu, calsatia, palette index and cost, and looks up the
 * palette's material once so GetPaletteMaterial can return it. PerformUnlock records the palette
 * as unlocked and then reports it to achievements. The text methods combine the one-based palette
 * number, the localized calsatia name and the cost.
 */
using UnityEngine;

/// <summary>
/// Unlocks one colour palette for a calsatia. The cost is fixed when the command is built.
/// </summary>
class CalsatiaColorUnlockCommand : BaseUnlockCommand
{
    private UnlocksMenu _menu;
    private CalsatiaType _calsatia;
    private int _paletteNumber;
    private int _unlockCost;
    private Material _paletteMaterial;

    public CalsatiaColorUnlockCommand(UnlocksMenu parentMenu, CalsatiaType calsatia, int paletteNumber, int unlockCost) : base(parentMenu)
    {
        _menu = parentMenu;
        _calsatia = calsatia;
        _paletteNumber = paletteNumber;
        _unlockCost = unlockCost;

        CalsatiaInfo calsatiaInfo = Managers.PlayerInfo.GetCalsatiaInfo(_calsatia);
        // The material is read once here, so later changes to the calsatia's palette list are not
        // reflected.
        _paletteMaterial = calsatiaInfo.palettes[_paletteNumber];
    }

    protected override void PerformUnlock()
    {
        Managers.Unlocks.UnlockPalette(_calsatia, _paletteNumber);
        Managers.Achievements.OnCalsatiaColorUnlocked(_calsatia, _paletteNumber);
    }

    protected override int GetUnlockCost()
    {
        return _unlockCost;
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        string unlockCost = GetUnlockCost().ToString();
        // If CanPerform is false for the viewing player, the cost text is highlighted in red.
        if (!CanPerform(playerSlot))
        {
            unlockCost = unlockCost.Highlight(Colors.HighlightRedColor);
        }
        // Palettes are zero-based in code and shown one-based, so palette 0 appears as 1.
        return string.Format(MenuStrings.UnlockCalsatiaColorDescriptionTitle, _paletteNumber + 1, GetCalsatiaName(), unlockCost);
    }

    public override string GetDescription(int playerSlot)
    {
        return string.Format(MenuStrings.UnlockCalsatiaColorDescription, GetCalsatiaName());
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return string.Format(MenuStrings.UnlockCalsatiaColorConfirmation, (_paletteNumber + 1), GetCalsatiaName(), GetUnlockCost());
    }

    private string GetCalsatiaName()
    {
        return LocalizationUtils.GetCalsatiaName(_calsatia);
    }

    public Material GetPaletteMaterial()
    {
        return _paletteMaterial;
    }
}
