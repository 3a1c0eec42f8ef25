// The start's printout of the run, since nothing is drawn: the world, scrap and credits, each player,
// and on the map the turn, the party's tile, each map stage and the map itself, a character a tile.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Status
{
    /// <summary>
    /// Empty when there is no GameState, no current run or no run state. Each later part is added
    /// only when its scene objects are found.
    /// </summary>
    public static List<string> Lines()
    {
        var lines = new List<string>();
        GameState state = Object.FindObjectOfType<GameState>();
        if (state == null || state.CurrentRun == null || state.CurrentRun.runState == null)
        {
            return lines;
        }
        // GetCurrentWorld is only called when the tier list has at least WorldTierReached entries.
        // Otherwise the world prints as none.
        World world = state.CurrentRun.worldTiers != null && state.CurrentRun.worldTiers.Count >= state.WorldTierReached ? state.GetCurrentWorld() : null;
        lines.Add("World: " + (world == null ? "none" : "tier " + world.tier + ", " + world.type + ", " + world.name)
            + "; scrap " + state.Scrap + "; credits " + state.Credits);
        foreach (PlayerState player in state.PlayerStates)
        {
            lines.Add("Player " + player.playerSlot + ": " + player.calsatiaType + ", health " + player.health);
        }
        lines.AddRange(AfterStageScenes.StatusLines(state));
        MapState map = Object.FindObjectOfType<MapState>();
        // The map is printed only while a MapSceneManager exists and the map has been generated.
        if (Object.FindObjectOfType<MapSceneManager>() != null && map != null && map.isMapGenerated)
        {
            lines.Add("Map: turn " + map.elapsedTurns + ", party at " + map.playerPosition + ", resistance " + map.currentResistancePoints
                + " of " + map.maxResistancePoints + ", "
                + map.tiles.Cast<MapTileInfo>().Count(t => t.visibility == MapVisibilityEnum.Visible) + " tiles in sight");
            for (int i = 0; i < map.stages.Count; i++)
            {
                lines.Add("Stage " + StageMark(i) + ": " + map.stages[i].type + " at " + map.stages[i].position + ", " + map.stages[i].state);
            }
            // North at the top: '.' land, ',' beach, '~' water, '^' lava, '#' road, a stage's mark, '@' the party.
            for (int y = map.mapHeight - 1; y >= 0; y--)
            {
                var row = new StringBuilder("  ");
                for (int x = 0; x < map.mapWidth; x++)
                {
                    MapTileInfo tile = map.tiles[x, y];
                    // Only active stages get a mark, so the tile of an inactive stage shows its
                    // terrain.
                    int stage = map.stages.FindIndex(s => s.position == tile.position && s.IsActiveState());
                    // The party wins over a stage mark, a stage over a road, and a road over
                    // terrain. A road on water still shows as '~'.
                    row.Append(tile.position == map.playerPosition ? '@' : stage >= 0 ? StageMark(stage)
                        : tile.HasPath(MapPathEnum.Road) && tile.terrain != TerrainEnum.Water ? '#' : Terrain(tile.terrain));
                }
                lines.Add(row.ToString());
            }
        }
        ActionSceneManager action = Object.FindObjectOfType<ActionSceneManager>();
        if (action != null)
        {
            // The action part is printed only while an ActionSceneManager exists.
            lines.Add("Stage: " + state.currentStageType + ", " + action.GetPlayState() + "; enemies " + Object.FindObjectsOfType<EnemyEntity>().Length
                + "; objectives " + Managers.Objective.GetObjectives().Count
                + "; hazards " + string.Join(", ", Managers.Hazard.GetHazards().Select(h => h.GetHazardType())));
            foreach (ActionPlayer player in Object.FindObjectsOfType<ActionPlayer>())
            {
                lines.Add("  player " + player.GetState().playerSlot + " at " + player.GetPosition());
            }
        }
        SaveManager save = Object.FindObjectOfType<SaveManager>();
        // The history line is left out when the history is empty.
        if (save != null && save.RunHistory.Count > 0)
        {
            lines.Add("Runs in the history: " + string.Join(", ", save.RunHistory.Select(run => run.currentState)));
        }
        return lines;
    }

    private static char StageMark(int index)
    {
        // Digits for the first ten stages, then letters: index 10 gives 'A' and 12 gives 'C'.
        return (char)(index < 10 ? '0' + index : 'A' + index - 10);
    }

    private static char Terrain(TerrainEnum terrain)
    {
        switch (terrain)
        {
            case TerrainEnum.Beach: return ',';
            case TerrainEnum.Water: return '~';
            case TerrainEnum.Lava: return '^';
            // Land and every other terrain not listed fall back to '.'.
            default: return '.';
        }
    }
}
