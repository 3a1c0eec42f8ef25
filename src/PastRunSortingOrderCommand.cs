/*
 * Selector for the run-history sort order, by scrap or by time. Each cycle passes the selection to
 * the run-history menu. Each choice is drawn as an icon option with the menu's own sort icon and
 * selection cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PastRunSortingOrderCommand : EnumSelectorCommand<RunHistorySortEnum>
{
    protected RunHistoryMenu _menu;

    public PastRunSortingOrderCommand(RunHistoryMenu menu)
    {
        _menu = menu;

        RefreshOption();
    }

    public override void InitializeSubOption(BaseMenuOption subOption, RunHistorySortEnum value)
    {
        // The base setup runs first, so the icon and cursor set below are applied after it.
        base.InitializeSubOption(subOption, value);

        IconOption iconOption = subOption as IconOption;
        if (iconOption != null)
        {
            // A value other than Scrap or Time keeps whatever sprite the image already had, and
            // that sprite is still resized.
            switch (value)
            {
                case RunHistorySortEnum.Scrap:
                    iconOption.iconImage.sprite = _menu.sortByScrapIcon;
                    break;
                case RunHistorySortEnum.Time:
                    iconOption.iconImage.sprite = _menu.sortByTimeIcon;
                    break;
            }
            iconOption.iconImage.SetNativeSize();

            iconOption.selectionMark.sprite = _menu.selectionCursor;
            iconOption.selectionMark.SetNativeSize();
        }
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        CommandResultEnum result = base.Cycle(direction);
        // The menu receives the selection after every cycle, failed ones included.
        _menu.SetSortingOrder(GetSelectedEnum());
        return result;
    }

    public override string GetName()
    {
        return MenuStrings.SortingOrderOption;
    }

    public override string GetDescription(RunHistorySortEnum sort)
    {
        string description = string.Empty;
        switch (sort)
        {
            case RunHistorySortEnum.Scrap:
                description = MenuStrings.SortingOrderDescription_ByScrap;
                break;
            case RunHistorySortEnum.Time:
                description = MenuStrings.SortingOrderDescription_ByTime;
                break;
        }
        return description;
    }
}
