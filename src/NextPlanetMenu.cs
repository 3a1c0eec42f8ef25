/*
 * Builds the planet map for choosing the next world. Each world in tiers 1 to LastWorldTier gets
 * one option with a NextPlanetCommand. An option is darkened when its world is revealed but
 * neither navigable nor visited, and it gets a connection line when that line is visible. Unless a
 * debug flag unlocks everything, a world is navigable only if it lies in the reached tier and sits
 * within 0.5 anchor units vertically of the visited world one tier lower. Input is ignored briefly
 * after building. The default selection prefers the tier's shortcut world.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class NextPlanetMenu : PlanetSelectMenu
{
    private const float WorldNavigationInputIgnoreWindow = 0.2f;

    public PlanetConnection connectionPrefab;
    
    private DebugManager _debugManager;
    protected override void Initialize()
    {
        base.Initialize();

        _debugManager = Managers.Debug;

        // In the editor the current world is marked visited, which gives the next tier a visited
        // predecessor to connect from.
        if (Managers.Debug.IsEditor())
            _gameState.GetCurrentWorld().visited = true;

        for (var i = 1; i <= GameConstants.LastWorldTier; i++)
        {
            var worldTier = _gameState.GetWorldTier(i);
            for (var j = 0; j < worldTier.worlds.Count; j++)
            {
                var planetOption = CreateWorldOption(worldTier.worlds[j]);

                AddOption(planetOption, false);
            }
        }

        // Movement is off for 0.2 s. Afterwards all queued input is cleared, so presses made
        // during that window never act.
        StartCoroutine(PreventEarlyInput());
    }
    private IEnumerator PreventEarlyInput()
    {
        SetMovementEnabled(false);

        yield return new WaitForSeconds(WorldNavigationInputIgnoreWindow);

        Managers.Input.GetAllInputs().ClearQueue();
        SetMovementEnabled(true);
    }
    private PlanetSelectOption CreateWorldOption(World world)
    {
        bool isNavigable, isConnectionVisible;
        float connectionAngle;
        GetNavigationInfo(world, out isNavigable, out isConnectionVisible, out connectionAngle);

        if (isNavigable)
            world.revealed = true;

        var option = _pool.PopFromPool(planetSelectOptionPrefab, null, true);
        option.Initialize(new NextPlanetCommand(this, world, isNavigable));
        option.SetDarkened(!isNavigable && world.revealed && !world.visited);

        if (isConnectionVisible)
        {
            var connection = Instantiate(connectionPrefab, transform);
            connection.SetAngle(connectionAngle);

            option.SetConnection(connection);
        }

        return option;
    }
    private void GetNavigationInfo(World world, out bool isNavigable, out bool isConnectionVisible, out float connectionAngle)
    {
        // The debug flag sets the starting value. Tier 1 worlds keep it. Higher tiers overwrite it
        // only when the vertical gap check below passes.
        isNavigable = _debugManager.GetFlag(DebugFlagEnum.MakeAllPlanetsNavigable);
        isConnectionVisible = false;
        connectionAngle = 0;

        if (world.tier > 1)
        {
            // With no visited world in the previous tier, the index is -1 and every output keeps
            // its default.
            var visitedIndex = GetVisitedWorldIndex(world.tier - 1);

            if (visitedIndex >= 0)
            {
                var lastTierTotal = WorldManager.GetWorldsPerTier(world.tier - 1);
                var thisTierTotal = WorldManager.GetWorldsPerTier(world.tier);

                var visitedWorldY = GetWorldYAnchor(visitedIndex, lastTierTotal);
                var currentWorldY = GetWorldYAnchor(world.indexInTier, thisTierTotal);

                var worldYDifference = visitedWorldY - currentWorldY;

                // Worked example with 3 worlds per tier: the offset is 0, so the anchors are 1,
                // 0.5 and 0. If index 1 was visited (0.5), index 0 gives a difference of -0.5 and
                // an angle of -45, index 1 gives 0 and 0, and index 2 gives 0.5 and 45. If index 0
                // was visited, index 2 gives a difference of 1 and gets no connection.
                if (worldYDifference >= -0.5f && worldYDifference <= 0.5f)
                {
                    connectionAngle = worldYDifference * 90;
                    isNavigable = world.tier == _gameState.WorldTierReached;
                    // Already-visited worlds keep their line even when their tier is no longer the
                    // reached one.
                    isConnectionVisible = isNavigable || world.visited;
                }
            }
        }
    }
    private int GetVisitedWorldIndex(int numTier)
    {
        // Returns the first visited world in the tier.
        var world = _gameState.GetWorldTier(numTier).worlds.FirstOrDefault(candidate => candidate.visited);

        if (world == null)
            return -1;
        else
            return world.indexInTier;
    }

    protected override void ResetSelection()
    {
        World defaultWorld = null;

        var worldTier = _gameState.GetWorldTier(_gameState.WorldTierReached);
        // The shortcut world is tried first; otherwise the first navigable world in list order is
        // used. If none is navigable, defaultWorld stays null.
        var shortcutIndex = WorldManager.GetShortcutWorldIndex(_gameState.WorldTierReached);

        bool isNavigable;
        bool isConnectionVisible;
        float connectionAngle;
        GetNavigationInfo(worldTier.worlds[shortcutIndex], out isNavigable, out isConnectionVisible, out connectionAngle);

        if (isNavigable)
        {
            defaultWorld = worldTier.worlds[shortcutIndex];
        }
        else
        {
            var foundWorld = false;
            for (var i = 0; i < worldTier.worlds.Count && !foundWorld; i++)
            {
                GetNavigationInfo(worldTier.worlds[i], out isNavigable, out isConnectionVisible, out connectionAngle);

                if (isNavigable)
                {
                    defaultWorld = worldTier.worlds[i];
                    foundWorld = true;
                }
            }
        }

        SelectWorld(defaultWorld);
    }
    private void SelectWorld(World world)
    {
        var found = false;

        for (var i = 0; i < _options.Count && !found; i++)
        {
            // Worlds are compared by reference, and the first option whose command holds this
            // world is selected.
            if (((NextPlanetCommand)_options[i].GetCommand()).GetWorld() == world)
            {
                SelectItem(i);
                found = true;
            }
        }
    }
    public float GetWorldYAnchor(float worldIndex, float totalWorlds)
    {
        // Example: with 5 worlds the offset is 0.5, so index 0 maps to 1.5 and index 4 to -0.5,
        // which centres larger tiers around the same range.
        var offset = (totalWorlds - 3) / 4;
        return 1 - (worldIndex * 0.5f - offset);
    }

    public void OnPlanetSelected(World world)
    {
        SetGameObjectActive(false);
        ((SpaceshipSceneManager)_sceneManager).OnPlanetSelected(world);
    }

    // Overriden methods
    public override CommandResultEnum Exit(int playerSlot)
    {
        // Exit does nothing and returns None, so this menu is left only by picking a planet.
        return CommandResultEnum.None;
    }
}
