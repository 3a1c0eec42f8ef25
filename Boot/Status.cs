// The start's printout of the run, since nothing is drawn: the world, scrap and credits, each player,
// and on the map the turn, the party's tile, each map stage and the map itself, a character a tile.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Status
{
    public static List<string> Lines()
    {
        var lines = new List<string>();
        GameState state = Object.FindObjectOfType<GameState>();
        if (state == null || state.CurrentRun == null || state.CurrentRun.runState == null)
        {
            return lines;
        }
        World world = state.CurrentRun.worldTiers != null && state.CurrentRun.worldTiers.Count >= state.WorldTierReached ? state.GetCurrentWorld() : null;
        lines.Add("World: " + (world == null ? "none" : "tier " + world.tier + ", " + world.type + ", " + world.name)
            + "; scrap " + state.Scrap + "; credits " + state.Credits);
        foreach (PlayerState player in state.PlayerStates)
        {
            lines.Add("Player " + player.playerSlot + ": " + player.calsatiaType + ", health " + player.health);
        }
        lines.AddRange(AfterStageScenes.StatusLines(state));
        return lines;
    }
}
