/*
 * Drives a repeatable simulation of progress through the world tiers, so that subclasses can
 * observe the generated stages without playing. Start calls ProcessTest, which calls ProcessRun
 * `runs` times. Each run saves the player states, resets the current run including its worlds, and
 * adds those players back. It then walks every tier from Egypt to Amazon, selects the tier's
 * shortcut world and passes it to ProcessWorld. ProcessWorld thins out the terrain list and draws
 * stagesPerWorld random pairs of stage type and terrain for ProcessStage, which is empty here and
 * is the hook for subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BaseWorldSimulationTest : SafeBehaviour
{
    public const string Separator = "---------------";

    public int runs = 1;
    public int stagesPerWorld = 5;

    /// <summary>
    /// Cached from Managers in Initialize, so Initialize must have run before Start reaches
    /// ProcessRun.
    /// </summary>
    GameState _gameState;

    /// <summary>
    /// Each stage draws one of these three types with RandomElement, independently of its terrain.
    /// </summary>
    private static readonly StageTypeEnum[] StageTypes =
    {
        StageTypeEnum.BomberSquad,
        StageTypeEnum.TankSquad,
        StageTypeEnum.City
    };

    protected override void Initialize()
    {
        base.Initialize();

        _gameState = Managers.GameState;
    }

    // Start is called before the first frame update
    private void Start()
    {
        ProcessTest();
    }

    protected virtual void ProcessTest()
    {
        for (int nRun = 1; nRun <= runs; nRun++)
        {
            ProcessRun(nRun);
        }
    }

    protected virtual void ProcessRun(int nRun)
    {
        // Saved because the tier loop below overwrites WorldTierReached, and restored once the run
        // ends.
        int reachedWorldTier = _gameState.WorldTierReached;
        // The players are copied into a separate list before the reset so that they can be added
        // back to the game state afterwards.
        var playerStates = new List<PlayerState>();
        playerStates.AddRange(_gameState.PlayerStates);

        _gameState.CurrentRun.Reset(resetWorlds: true);
        _gameState.PlayerStates.AddRange(playerStates);

        // The loop covers every integer value from Egypt to Amazon inclusive, so the order of the
        // enum values decides which tiers are visited.
        for (int nTier = (int)WorldTierEnum.Egypt; nTier <= (int)WorldTierEnum.Amazon; nTier++)
        {
            _gameState.WorldTierReached = nTier;
            // Both the tier and the index within it are set before GetCurrentWorld is called for
            // this tier.
            _gameState.WorldIndexWithinTier = WorldManager.GetShortcutWorldIndex(nTier);

            World world = _gameState.GetCurrentWorld();
            ProcessWorld(world);
        }

        _gameState.WorldTierReached = reachedWorldTier;
    }

    protected virtual void ProcessWorld(World world)
    {
        var tiles = Managers.World.GetTileTypes(world.type).ToList();
        // Each Water entry is dropped with a 40% chance and each Lava entry with a 70% chance, so
        // these terrains come up less often. For example, a list holding one Water entry keeps it
        // in 60% of runs. Duplicate entries weight the later random draw.
        RemoveTiles(tiles, TerrainEnum.Water, 0.4f);
        RemoveTiles(tiles, TerrainEnum.Lava, 0.7f);

        // Stage numbers passed to ProcessStage start at 1.
        for (int nStages = 1; nStages <= stagesPerWorld; nStages++)
        {
            var stageType = StageTypes.RandomElement();
            var stageTerrain = tiles.RandomElement();

            ProcessStage(world, nStages, stageType, stageTerrain);
        }
    }

    protected virtual void ProcessStage(World world, int nStage, StageTypeEnum stageType, TerrainEnum stageTerrain)
    {
    }

    private void RemoveTiles(List<TerrainEnum> tiles, TerrainEnum terrain, float removeChance)
    {
        // Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
        for (int i = tiles.Count - 1; i >= 0; i--)
        {
            // Random.value lies in 0..1, so with removeChance 0.4 about 40% of the matching
            // entries are removed.
            if (tiles[i] == terrain && Random.value < removeChance)
            {
                tiles.RemoveAt(i);
            }
        }
    }
}
