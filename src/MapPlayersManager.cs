using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Concrete implementation of the PlayersManager class for map scenes
/// Mainly an interface with the MapState for all map related player actions
/// </summary>
public class MapPlayersManager : PlayersManager
{
    /// <summary>
    /// Taken before base.Initialize, which may create players whose enqueue reads the saved leader
    /// position from this state.
    /// </summary>
    private MapState _mapState = null;
    private MapSceneManager _mapManager = null;
    private List<MapPlayer> _playerQueue = new List<MapPlayer>();
    private List<Vector2i> _positionsQueue = new List<Vector2i>();

    /// <summary>
    /// Perform manager initialization logic
    /// </summary>
    protected override void Initialize()
    {
        _mapState = Managers.MapState;

        // Initialize player slots (and create players if first time)
        //
        base.Initialize();

        // Get our reference
        //
        _mapManager = Managers.MapScene;
    }

    /// <summary>
    /// First time spawning from MapSceneManager
    /// Spawn each player NOT in UI mode, and move camera to the right target
    /// </summary>
    public override void Spawn()
    {
        // Default call
        //
        base.Spawn();

        // Set camera to the right target
        //
        Managers.Camera.JumpToTarget();
    }

    /// <summary>
    /// Register a player (in it's PlayerState order)
    /// </summary>
    public void EnqueuePlayer(MapPlayer player)
    {
        _playerQueue.Add(player);

        // Positions only grow, so a player re-enqueued after removal reuses the tail position the
        // queue already tracks; new slots start on the leader's saved tile.
        while (_positionsQueue.Count < _playerQueue.Count)
        {
            _positionsQueue.Add(_mapState.playerPosition);
        }

        // The new player takes the position matching its index, so the queue and position lists
        // stay aligned by index.
        player.SetMapPosition(_positionsQueue[_playerQueue.Count-1], true);
    }

    /// <summary>
    /// Remove a player from its slot, and update state
    /// </summary>
    protected override void RemovePlayer(int slot, RemoveReasonEnum reason)
    {
        BasePlayer player = GetPlayer(slot, true);
        // Only map players are in the queue; other player types are left to the base removal.
        if (player is MapPlayer)
            _playerQueue.Remove((MapPlayer)player);

        // default logic
        base.RemovePlayer(slot, reason);
    }

    /// <summary>
    /// Set a new player as the leader of the queue
    /// </summary>
    public void SetLeader(MapPlayer newQueueLeader)
    {
        // Assumes a non-empty queue and that the new leader is already enqueued; otherwise
        // FindIndex returns -1 and RemoveAt throws.
        if (_playerQueue[0] != newQueueLeader)
        {
            int index = _playerQueue.FindIndex(x => x == newQueueLeader);
            _playerQueue.RemoveAt(index);
            _playerQueue.Insert(0, newQueueLeader);

            // The position moves with the player so each player keeps the tile it stood on, only
            // its order changes.
            var pos = _positionsQueue[index];
            _positionsQueue.RemoveAt(index);
            _positionsQueue.Insert(0, pos);
        }
    }

    /// <summary>
    /// Entry point for all player movement animations & sound
    /// </summary>
    public IEnumerator MovePlayersCoroutine(Vector2i newPosition, int turns, MapMovementCauseEnum cause)
    {
        // Advance shield
        //
        if (_mapState.isShieldActive && !Managers.Debug.GetFlag(DebugFlagEnum.DisableShieldAdvance))
        {
            // The shield advances before the snap so the check uses its new column.
            _mapManager.AdvanceShield(turns);

            // Snap to shield
            //
            if (newPosition.x <= _mapState.shieldX && !_mapState.WholePlanetShielded())
                newPosition.x = _mapState.shieldX + 1;
        }

        // Get all original info
        //
        Vector2i oldPosition = _mapState.playerPosition;

        // Update queue
        //
        MovePlayersQueueTo(newPosition);

        // Yield coroutine
        //
        yield return _mapManager.MapMovementCoroutine(turns, oldPosition, cause);
    }

    /// <summary>
    /// Move queued players to the right positions
    /// </summary>
    private void MovePlayersQueueTo(Vector2i newPosition)
    {
        // Each follower steps into the tile the player ahead held; the list keeps its length, so
        // the last tile is dropped.
        _positionsQueue.Insert(0, newPosition);
        _positionsQueue.RemoveAt(_positionsQueue.Count - 1);

        for (int i=0; i<_playerQueue.Count; ++i)
        {
            // Positions beyond the player count are kept for later enqueues but never assigned
            // here.
            _playerQueue[i].SetMapPosition(_positionsQueue[i], false);
        }

        // Save leader position
        //
        _mapState.playerPosition = _positionsQueue[0];
    }



    /// <summary>
    /// Get all the players (queue)
    /// </summary>
    public List<MapPlayer> GetMapPlayers()
    {
        // The live list is returned, so callers see and can change the queue order.
        return _playerQueue;
    }

    /// <summary>
    /// Get queue leader
    /// </summary>
    public MapPlayer GetLeader()
    {
        // Throws on an empty queue.
        return _playerQueue[0];
    }
}
