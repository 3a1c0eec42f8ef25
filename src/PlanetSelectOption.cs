using UnityEngine;

/// <summary>
/// Option on the planet map. It owns a pooled planet icon and optionally highlights a connection
/// line.
/// </summary>
public class PlanetSelectOption : CommandMenuOption
{
    #region Public fields
    /// <summary>
    /// The planet icon prefab
    /// </summary>
    public PlanetIcon planetIconPrefab;
    #endregion

    #region Private fields
    /// <summary>
    /// The rect
    /// </summary>
    private RectTransform _rect;

    /// <summary>
    /// The planet icon instance
    /// </summary>
    private PlanetIcon _planetIcon;

    private PlanetSelectCommand _planetCommand;

    private PlanetConnection _connection;

    private bool _selected;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Prepares all prefabs.
    /// </summary>
    /// <param name="pool">The pool.</param>
    /// <param name="instances">The number of instances to prepare</param>
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        // Preloads the icon prefab together with the option, so popping an icon never instantiates
        // mid-menu.
        planetIconPrefab.EnsurePreloaded(pool, instances);
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    protected override void Initialize()
    {
        _rect = GetComponent<RectTransform>();
        // The icon is popped before base initialisation so it already exists if a refresh or
        // highlight happens then.
        _planetIcon = Managers.Pool.PopFromPool<PlanetIcon>(planetIconPrefab, transform);
        base.Initialize();
    }

    /// <summary>
    /// Initializes the specified command.
    /// </summary>
    /// <param name="command">The command.</param>
    public override void Initialize(ICommand command)
    {
        base.Initialize(command);
        _planetCommand = (PlanetSelectCommand)command;
    }

    /// <summary>
    /// Sets the connection object that connects to this planet.
    /// </summary>
    /// <param name="connection">The connection.</param>
    public void SetConnection(PlanetConnection connection)
    {
        _connection = connection;
        // A connection attached after highlighting still reflects the current highlight state.
        _connection.Highlight(_selected);
    }
    #endregion

    #region UI methods
    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // Both the icon and the command can still be unset during early refreshes.
        if (_planetIcon != null && _planetCommand != null) _planetIcon.Initialize(_planetCommand.GetWorldType(), _planetCommand.IsWorldRevealed());
    }

    /// <summary>
    /// Toggles the selected state of the entry.
    /// </summary>
    /// <param name="highlighted">Whether the option is currently selected</param>
    /// <param name="playerSlot">The player slot that's highlighting the option (if any)</param>
    public override void OnHighlighted(bool highlighted, int playerSlot)
    {
        base.OnHighlighted(highlighted, playerSlot);
        _selected = highlighted;
        _planetIcon.SetSelected(highlighted);
        if (_connection != null) _connection.Highlight(highlighted);
    }

    /// <summary>
    /// Sets the darkened state of the icon.
    /// </summary>
    /// <param name="darkened">Whether the icon should be darkened</param>
    public void SetDarkened(bool darkened)
    {
        _planetIcon.SetDarkened(darkened);
    }
    #endregion

    #region Position methods
    /// <summary>
    /// Sets the position with the specified layout index.
    /// </summary>
    /// <param name="menu">The menu.</param>
    /// <param name="position">The layout index.</param>
    /// <param name="anchorOffset">The offset of the anchors from their default position.</param>
    public override void SetPosition(BaseMenu menu, Vector2i position, Vector2 anchorOffset)
    {
        NextPlanetCommand nextPlanetCommand = GetCommand() as NextPlanetCommand;
        if (nextPlanetCommand != null)
        {
            NextPlanetMenu nextPlanetMenu = menu as NextPlanetMenu;
            if (nextPlanetMenu != null)
            {
                transform.ResetScale();
                World world = nextPlanetCommand.GetWorld();
                int worldCount = WorldManager.GetWorldsPerTier(world.tier);
                // Tiers are spread across the full width. Tier 1 gives 0, tier 3 gives 0.4 and
                // tier 6 gives 1.
                float anchorX = (world.tier - 1f) / 5f;
                float anchorY = nextPlanetMenu.GetWorldYAnchor(world.indexInTier, worldCount);
                Vector2 anchor = new Vector2(anchorX, anchorY);
                SetAnchors(anchor, anchor);
                if (_connection != null) _connection.SetAnchor(anchor);
                // Skips the grid layout entirely. The connection uses the same point as both
                // anchors.
                return;
            }
        }
        base.SetPosition(menu, position, anchorOffset);
    }
    #endregion
}
