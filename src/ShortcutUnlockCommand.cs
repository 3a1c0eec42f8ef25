/// <summary>
/// Unlock-menu entry that buys the shortcut for one world. The price comes from a per-world table,
/// and the seen flag passed in at construction picks the text variant and decides whether the
/// purchase is allowed. Buying records the shortcut in the save and notifies achievements.
/// </summary>
class ShortcutUnlockCommand : BaseUnlockCommand
{
    /// <summary>
    /// The table is indexed by world minus one, so world 1 costs 0 and world 6 costs 75, and only
    /// worlds 1 to 6 have an entry.
    /// </summary>
    static readonly int[] UnlockCosts =
    {
        0,
        10,
        20,
        35,
        50,
        75
    };


    private GameState _gameState;
    private UnlocksMenu _menu;
    private int _world;
    private bool _seen;

    public ShortcutUnlockCommand(UnlocksMenu parentMenu, int world, bool seen) 
        : base(parentMenu)
    {
        _menu = parentMenu;
        _world = world;
        _seen = seen;
        _gameState = Managers.GameState;
    }

    protected override void PerformUnlock()
    {
        Managers.Save.UnlockShortcut(_world);
        Managers.Achievements.OnShortcutUnlocked(_world);
    }

    protected override int GetUnlockCost()
    {
        return UnlockCosts[_world - 1];
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        // Only a seen world shows its price in the title.
        return _seen
            ? string.Format(MenuStrings.UnlockShortcutDescriptionTitle_Seen, _world, GetPriceString())
            : string.Format(MenuStrings.UnlockShortcutDescriptionTitle_Unseen, _world);
    }

    public override string GetDescription(int playerSlot)
    {
        return _seen
            ? string.Format(MenuStrings.UnlockShortcutDescription_Seen, _world)
            : string.Format(MenuStrings.UnlockShortcutDescription_Unseen, _world);
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return string.Format(MenuStrings.UnlockShortcutConfirmation, _world, GetUnlockCost());
    }

    public bool IsWorldSeen()
    {
        return _seen;
    }

    public override bool CanPerform(int playerSlot)
    {
        // An unseen world can never be bought, whatever the base check says.
        return _seen && base.CanPerform(playerSlot);
    }

    public WorldType GetWorldType()
    {
        return _gameState.GetWorldTier(_world).GetShortcutWorld().type;
    }
}
