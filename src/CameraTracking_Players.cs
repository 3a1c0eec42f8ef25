/*
 * Supplies the track positions of every player that reports itself as trackable, as listed by
 * PlayersManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concrete class specialized on player based tracking.
/// Tracks a given list of positions.
/// </summary>
public class CameraTracking_Players : CameraTracking
{
    private PlayersManager _playersManager;

    protected override void Initialize()
    {
        // Without a PlayersManager, the component disables itself and skips base initialization.
        _playersManager = Managers.GetManager<PlayersManager>(false);
        if (_playersManager == null)
        {
            enabled = false;
            return;
        }
        base.Initialize();
    }

    protected override void UpdateTrackPositions()
    {
        // The list is rebuilt on every update. If no player is trackable, the base class keeps the
        // camera where it is.
        _trackPositions.Clear();

        List<BasePlayer> players = _playersManager.GetPlayers();
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].IsTrackable())
            {
                _trackPositions.Add(players[i].GetTrackPosition());
            }
        }
    }
}
