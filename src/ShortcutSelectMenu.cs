/// <summary>
/// Level selection menu that allows the player to skip content they already saw. Once all shortcuts have been
/// unlocked, this menu becomes statically disabled.
/// </summary>
public class ShortcutSelectMenu : PlanetSelectMenu {

    private const int MinRows = 4;

    public TextMenuOption textOptionPrefab;

    private bool _isStartingShortcut;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);
        textOptionPrefab.EnsurePreloaded(pool);
    }

    protected override void Initialize() {
        base.Initialize();

        // Shortcuts are offered for world tiers 1 to 6.
        for (int i = 1; i <= GameConstants.LastWorldTier; i++) {
            AddOptionFromPrefab(planetSelectOptionPrefab, new ShortcutCommand(this, i), false);
        }

        AddBackOption(textOptionPrefab, true);

        // Fill this to be at least 4 rows
        while (_options.Count < MinRows * _columns + 1) {
            AddEmptySpace(true);
        }
    }

    public bool IsStartingShortcut() {
        return _isStartingShortcut;
    }

    public void StartShortcut(int worldTier, int scrap) {
        // This flag is set before the state is changed and the game moves to the spaceship, so the
        // next scene can tell a shortcut start from a normal one.
        _isStartingShortcut = true;
        _state.WorldTierReached = worldTier;
        _state.WorldTierStarted = worldTier;
        _state.WorldIndexWithinTier = WorldManager.GetShortcutWorldIndex(worldTier);
        _state.Scrap = scrap;
        Managers.GameFlow.ToSpaceship();
    }
}
