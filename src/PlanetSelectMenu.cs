using UnityEngine;

/// <summary>
/// Base for menus that pick a planet. It holds the game state and flow manager for subclasses.
/// </summary>
public class PlanetSelectMenu : SubMenu
{
    #region Public fields
    /// <summary>
    /// The option prefab
    /// </summary>
    public PlanetSelectOption planetSelectOptionPrefab;
    #endregion

    #region Protected  fields
    /// <summary>
    /// The state
    /// </summary>
    protected GameState _state;
    #endregion

    #region Private fields
    /// <summary>
    /// The game flow manager
    /// </summary>
    private GameFlowManager _gameFlowManager;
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
        // Preloaded with the pool's default count, not the menu's instance count.
        planetSelectOptionPrefab.EnsurePreloaded(pool);
    }


    /// <summary>
    /// Performs initialization tasks.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _state = Managers.GameState;
        _gameFlowManager = Managers.GameFlow;
    }
    #endregion

    #region Getters
    /// <summary>
    /// Gets the type of the menu.
    /// </summary>
    /// <returns>The type</returns>
    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.PlanetSelect;
    }
    #endregion
}
