/// <summary>
/// Planet-select entry that starts a run from a later world through its ShortcutSelectMenu. Refresh
/// recomputes the starting scrap and whether the save holds this shortcut. That flag gates both the
/// start action and whether the world is revealed.
/// </summary>
class ShortcutCommand : PlanetSelectCommand
{
    private int _world;
    private int _scrap;
    private ShortcutSelectMenu _menu;
    private bool _enabled;

    public ShortcutCommand(ShortcutSelectMenu mainMenu, int world)
    {
        _menu = mainMenu;
        _world = world;

        Refresh();
    }

    public override void Refresh()
    {
        _scrap = GetShortcutStartingScrap();
        _enabled = Managers.Save.HasShortcut(_world);

        base.Refresh();
    }

    private int GetShortcutStartingScrap()
    {
        float maxScrap = 0f;

        // World 1 and below keep a starting scrap of 0.
        if (_world > 1)
        {
            maxScrap = 85f;
            maxScrap *= 3f;
            // For example, world 3 gives 85 × 3 = 255, then 255 × 2 / 5 = 102, which becomes 100
            // if inflation is 1.
            maxScrap = maxScrap * (_world - 1) / 5f;

            // Inflation:
            maxScrap *= Managers.GameFlow.GetInflation(_world);

            // Round the result to the nearest hundred:
            maxScrap = maxScrap.RoundToStep(100);
        }

        return (int) maxScrap;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        CommandResultEnum result;

        // While a shortcut is already starting, further presses return None and are ignored; a
        // locked shortcut returns Fail.
        if (_menu.IsStartingShortcut())
        {
            result = CommandResultEnum.None;
        }
        else if (_enabled)
        {
            _menu.StartShortcut(_world, _scrap);
            result = CommandResultEnum.Ok;
        }
        else
        {
            result = CommandResultEnum.Fail;
        }

        return result;
    }

    public override string GetDescription(int playerSlot)
    {
        // The enabled description is formatted with the world number.
        return _enabled
            ? string.Format(MenuStrings.ShortcutDescription, _world)
            : MenuStrings.ShortcutDescription_Disabled;
    }

    public override WorldType GetWorldType()
    {
        return Managers.GameState.GetWorldTier(_world).GetShortcutWorld().type;
    }

    public override bool IsWorldRevealed()
    {
        return _enabled;
    }
}
