/*
 * Turn-based movement for one map stage. Each Step either counts down a cooldown or retargets when
 * needed and tries to move one tile along an A* path. That path leads to a patrol goal, the
 * player, or a flee point, depending on the stage's info and awareness. A successful move writes
 * the new position into the stage, sets its isMoving flag for the renderer, and sets the cooldown
 * from the cost of the connection just crossed. Failed moves are counted, and reaching three makes
 * ShouldRetarget return true.
 */
using System.Collections.Generic;

/*
    Data and behavior for a stage that moves through the map.
 */
using UnityEngine;

public class MapStageMovementState
{
    private const int MaxFailedMovesBeforeRetarget = 3;
    private const int FleeSearchRadius = 3;

    /// <summary>
    /// The stage this one patrols toward; only Retarget sets it, and only when the stage info
    /// patrols cities.
    /// </summary>
    public MapStage goal;
    
    private StageInfoManager _stageInfoManager;
    private MapState _mapState;
    private GameState _gameState;
    private WorldManager _worldManager;
    private MapStage _stage;
    private MovingStageInfo _stageInfo;
    private MapNavInfo _navInfo;
    private List<MapTileConnection> _path;
    /// <summary>
    /// Turns left before the next move attempt. Crossing a connection of cost 3 sets it to 2, so
    /// the stage sits out the next two Steps.
    /// </summary>
    private int _movementCooldown;
    private int _failedMoves;

    public MapStageMovementState (MapStage mapStage, MovingStageInfo stageInfo, MapNavInfo navInfo)
    {
        _stage = mapStage;
        _stageInfo = stageInfo;
        _navInfo = navInfo;
        _stageInfoManager = Managers.StageInfo;
        _mapState = Managers.MapState;
        _gameState = Managers.GameState;
        _worldManager = Managers.World;
        _stage.SetState (StageStateEnum.Normal);
        Retarget();
    }
        
    public void Step (AStar aStar, Vector2i playerOrigin, Vector2i playerDestination)
    {
        // Cleared first so that it stays true only on a turn where a move actually happens.
        _stage.isMoving = false;
        if (_movementCooldown > 0)
        {
            _movementCooldown --;
        }
        else
        {
            if (ShouldRetarget())
            {
                Retarget();
            }
            _stage.isMoving = MoveStep (aStar, playerOrigin, playerDestination);
        }
    }

    /// <summary>
    /// Retargets when there is no goal, the goal's position has been reached, or at least three
    /// moves have failed.
    /// </summary>
    private bool ShouldRetarget()
    {
        var shouldRetarget = false;
        if (goal == null)
        {
            shouldRetarget = true;
        }
        else if (goal.position == _stage.position)
        {
            shouldRetarget = true;
        }
        else if (_failedMoves >= MaxFailedMovesBeforeRetarget)
        {
            shouldRetarget = true;
        }
        

        return shouldRetarget;
    }

    public void Retarget()
    {
        if (_stageInfo.patrolCities)
        {
            goal = _mapState.GetPatrolTarget(_stage.position);
            // The failure count resets only together with a new patrol goal.
            _failedMoves = 0;
        }
    }

    /*
        Returns whether a step was taken or needs to be taken later.
     */
    public bool MoveStep (AStar aStar, Vector2i playerOrigin, Vector2i playerDestination)
    {
        bool moved = false;

        Vector2i targetPosition = _stage.position;
        if (goal != null)
        {
            targetPosition = goal.position;
        }

        // While the stage is Discovered or Aware, a chaser heads for the tile the player is moving
        // to and a fleer heads for its flee point. At other awareness levels the patrol target
        // stays.
        if (_stageInfo.chasePlayer || _stageInfo.fleeFromPlayer)
        {
            switch (_stage.playerAwareness)
            {
                case AwarenessEnum.Discovered:
                case AwarenessEnum.Aware:
                    if (_stageInfo.chasePlayer)
                    {
                        targetPosition = playerDestination;
                    }
                    else if (_stageInfo.fleeFromPlayer)
                    {
                        targetPosition = GetFleePosition(playerDestination);
                    }
                    break;
            }
        }
        
        // With no goal and no chase or flee target, the target stays the current position and the
        // turn counts as failed.
        if (targetPosition != _stage.position)
        {
            // The path is recomputed every turn from the current position, and only its first
            // connection is used.
            _path = aStar.GetPath (_stage.position, targetPosition, _navInfo);
            if(_path.Count > 0)
            {
                moved = MoveStep (playerOrigin, playerDestination, _path[0].destination.position);
                if (moved)
                {
                    // A connection of cost 1 leaves no cooldown, so the stage can move again on
                    // the next Step.
                    _movementCooldown = _navInfo.GetCost (_path[0].connectionType) - 1;
                    _path.RemoveAt (0);
                }
            }
        }

        if (!moved)
        {
            _failedMoves ++;
        }

        return moved;
    }
    
    /// <summary>
    /// Scores each point on the radius-3 diamond around the stage and keeps the first point with
    /// the highest positive score. If every score is 0, the default new Vector2i() is returned.
    /// </summary>
    private Vector2i GetFleePosition(Vector2i playerDestination)
    {
        Vector2i fleePosition = new Vector2i();
        var bestScore = 0;
        var checkPositions = GetRhombusEdge (_stage.position, FleeSearchRadius);
        for (int i = 0; i < checkPositions.Count; i++) {
            int score = GetFleeScore(checkPositions[i], playerDestination);
            if (score > bestScore)
            {
            fleePosition = checkPositions [i];
            bestScore = score;
            }
        }
    
        return fleePosition;
    }

    /// <summary>
    /// Lists cells at Manhattan distance exactly radius. For radius 1 the offsets are (-1,0),
    /// (-1,0), (0,-1), (0,1), (1,0), (1,0), so the two horizontal tips appear twice. Radius 3 gives
    /// 14 entries covering 12 distinct cells.
    /// </summary>
    private List<Vector2i> GetRhombusEdge (Vector2i center, int radius)
    {
        List<Vector2i> results = new List<Vector2i> ();
        for (int i = - radius; i <= radius; i++) {
            results.Add (center + new Vector2i (i, Mathf.Abs (i) - radius));
            results.Add (center + new Vector2i (i, radius - Mathf.Abs (i)));
        }
        return results;
    }

    /*
     *  Gets this stage's flee score for a position. The farther a position is from the player,
     *  the higher the score. Positions outside the map or without viable connections score zero.
     */ 
    private int GetFleeScore (Vector2i position, Vector2i playerDestination)
    {
        int score;
        if (!_mapState.IsWithinMap(position))
        {
            score = 0;
        }
        else
        {
            MapNavInfo navInfo = Managers.StageInfo.GetNavInfo(_stage.type);
            MapTileInfo tile = _mapState.GetTile(position);
            if (tile.GetViableConnections(navInfo).Count == 0)
            {
                score = 0;
            }
            else
            {
                score = (position - playerDestination).sqrMagnitude;
            }
        }
        return score;
    }

    /// <summary>
    /// Moves only onto a free tile. It refuses the one case where the stage would enter the
    /// player's starting tile while the player is entering the stage's tile.
    /// </summary>
    private bool MoveStep (Vector2i playerOrigin, Vector2i playerDestination, Vector2i nextStepPosition)
    {
        bool moved = false;
    
        if (_mapState.IsFreeTile (nextStepPosition))
        {
            // Preventing the stage from swapping tiles with the player.
            if (playerOrigin != nextStepPosition ||
                playerDestination != _stage.position)
            {
                moved = true;
                _stage.position = nextStepPosition;
            }
        }
        return moved;
    }

    public void DrawPath ()
    {
        if (_path != null) {
            for (int i = 1; i < _path.Count; i++) {
                Debug.DrawLine (MapUtils.MapToScenePosition (_path [i - 1].destination.position),
                    MapUtils.MapToScenePosition (_path [i].destination.position));
            }
        }
    }

    /// <summary>
    /// The stage sees the player if its info grants full-map sight, if it is fleeing, or if the
    /// player's tile is visible from its position within its vision range.
    /// </summary>
    public bool CanSeePlayer()
    {
        return _stageInfo.canSeeFullMap
                    || _stage.state == StageStateEnum.Fleeing
                    || _mapState.IsVisible (_stage.position, _mapState.playerPosition, GetVisionRange());
    }

    private int GetVisionRange()
    {
        int visionRange;
        if (_gameState.ArePlayersStealthed())
        {
            visionRange = 0;
        }
        else
        {
            // Range 3 while Unaware and 5 once it has noticed the player in any way. Stealth drops
            // the range to 0, but full-map sight and fleeing still count in CanSeePlayer.
            visionRange = _stage.playerAwareness == AwarenessEnum.Unaware ? 3 : 5;
        }
        return visionRange;
    }
}
