/*
 * A menu command that leaves the given menu through its Exit method. Its label depends on the
 * stage category it was built with: Map is labelled Back, and any other category Proceed.
 */
using UnityEngine;

public class ExitCommand : BaseCommand
{
    private BaseMenu _menu;
    private StageCategoryEnum _stageCategory;

    public ExitCommand(Sprite icon, BaseMenu menu, StageCategoryEnum stageCategory) : base(icon)
    {
        _menu = menu;
        _stageCategory = stageCategory;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return _menu.Exit(playerSlot);
    }

    public override string GetName()
    {
        if (_stageCategory != StageCategoryEnum.Map)
        {
            return MenuStrings.Proceed;
        }
        return MenuStrings.Back;
    }

    public override string GetDescription(int playerSlot)
    {
        string description;
        // Spaceship and FreeModule have their own descriptions. Map and every other category use
        // the Back description, even though non-Map categories are labelled Proceed.
        switch (_stageCategory)
        {
            case StageCategoryEnum.Spaceship:
                description = MenuStrings.ProceedToNextWorldDescription;
                break;
            case StageCategoryEnum.FreeModule:
                description = MenuStrings.ReturnToMapDescription;
                break;
            case StageCategoryEnum.Map:
            default:
                description = MenuStrings.BackDescription;
                break;
        }
        return description;
    }
}
