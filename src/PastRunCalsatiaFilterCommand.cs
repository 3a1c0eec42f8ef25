/*
 * Selector for the run-history calsatia filter; each cycle hands the selected calsatia to the
 * run-history menu. Each choice is drawn as an icon option with the calsatia's small portrait and
 * the menu's selection cursor. Its description names the calsatia, or uses the any-calsatia text
 * for Unknown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the run-history filter through calsatias; Unknown stands for no filter.
/// </summary>
public class PastRunCalsatiaFilterCommand : EnumSelectorCommand<CalsatiaType>
{
    protected RunHistoryMenu _menu;

    public PastRunCalsatiaFilterCommand(RunHistoryMenu menu)
    {
        _menu = menu;

        // _menu is assigned before RefreshOption because overrides here, such as
        // InitializeSubOption, read it.
        RefreshOption();
    }

    public override void InitializeSubOption(BaseMenuOption subOption, CalsatiaType value)
    {
        IconOption iconOption = subOption as IconOption;
        if (iconOption != null)
        {
            if (value == CalsatiaType.Unknown)
            {
                // Unknown has no portrait and uses the menu's no-selection icon.
                iconOption.iconImage.sprite = _menu.noSelectionIcon;
            }
            else
            {
                iconOption.iconImage.sprite = Managers.PlayerInfo.GetCalsatiaInfo(value).smallPortrait;
            }
            // Each image is reset to its sprite's native size, so portraits of different sizes are
            // shown unscaled.
            iconOption.iconImage.SetNativeSize();

            iconOption.selectionMark.sprite = _menu.selectionCursor;
            iconOption.selectionMark.SetNativeSize();
        }
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        CommandResultEnum result = base.Cycle(direction);
        // The filter is passed on even when the base cycle fails, which re-applies the unchanged
        // selection.
        _menu.SetFilterByCalsatia(GetSelectedEnum());
        return result;
    }

    public override string GetName()
    {
        return MenuStrings.FilterByCalsatiaOption;
    }

    public override string GetDescription(CalsatiaType calsatia)
    {
        string description;
        if (calsatia == CalsatiaType.Unknown)
        {
            description = MenuStrings.FilterByCalsatiaDescription_Any;
        }
        else
        {
            description = string.Format(MenuStrings.FilterByCalsatiaDescription, LocalizationUtils.GetCalsatiaName(calsatia));
        }
        return description;
    }
}
