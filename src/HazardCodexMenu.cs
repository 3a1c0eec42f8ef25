/*
 * Lists one codex option for each HazardEnum value except None, in the order Enum.GetValues
 * returns them. Each option is flagged with whether the save records that hazard as encountered,
 * and a back option comes last.
 */
using UnityEngine;

public class HazardCodexMenu : ScrollingMenu
{
    protected override void Initialize()
    {
        base.Initialize();
        foreach (HazardEnum hazard in System.Enum.GetValues(typeof(HazardEnum)))
        {
            if (hazard != HazardEnum.None)
            {
                AddOptionFromPrefab(optionPrefab, new HazardCodexCommand(hazard, Managers.Save.WasHazardEncountered(hazard)));
            }
        }
        AddBackOption(textOptionPrefab, true);
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.HazardCodex;
    }

    public IconOption optionPrefab;

    public TextMenuOption textOptionPrefab;
}
