/*
 * Scrolling menu that lists one toggle option for each DebugFlagEnum value, followed by a back
 * option, all built during Initialize.
 */
using System;

public class DebugFlagsMenu : ScrollingMenu
{
    public BaseMenuOption optionPrefab;
    public MultiTextMenuOption debugFlagMenuOption;

    protected override void Initialize()
    {
        base.Initialize();

        AddFlagCommands();

        AddBackOption(optionPrefab);

        base.Start();
    }

    private void AddFlagCommands()
    {
        // Enum.GetValues returns the values in ascending numeric order, so the options follow that
        // order. Adding an enum member adds an option.
        foreach (DebugFlagEnum srcFlag in Enum.GetValues(typeof(DebugFlagEnum)))
            AddOptionFromPrefab(debugFlagMenuOption, new DebugMenuFlagCommand(srcFlag));
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.DebugFlags;
    }
}
