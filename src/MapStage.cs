/*
 * Holds one map stage's data: type, state, tile position, player awareness and flags derived from
 * the stage info manager at construction. Only stages whose info is a MovingStageInfo that can
 * move get a movement state; Step, DrawPath, CanMove and the awareness update depend on it, so the
 * other stages never move and keep their awareness. SetState raises stateChanged, which the
 * renderer reads to rebuild the stage's sprite and then clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapStage
{
    public StageTypeEnum type;
    public StageStateEnum state;
    public Vector2i position;

    public AwarenessEnum playerAwareness = AwarenessEnum.Unaware;

    /* Helper fields updated when stages are added or changed. */
    public bool stateChanged;
    public bool isBoss;
    public bool isAutomaticEntry;
    public bool hasDestroyedSprite;
    public bool isMoving;

    // Convoy data.
    public List<EntityEnum> convoyComposition;

    private MapStageMovementState _movement;

    public MapStage (StageTypeEnum type, Vector2i position)
    {
        this.type = type;
        this.position = position;

        StageInfo info = Managers.StageInfo.GetStage(type);
        
        hasDestroyedSprite = info.destroyedSpritePrefab != null;
        isBoss = info.category.IsBoss();
        // Automatic entry is turned off completely while the enemy-contact debug flag is set.
        if (!Managers.Debug.GetFlag(DebugFlagEnum.DisableMapEnemyContact) && info.type.IsAutomaticEntry())
        {
            isAutomaticEntry = true;
        }
        MovingStageInfo movingStageInfo = info as MovingStageInfo;
        if (movingStageInfo != null && info.CanMove())
        {
            // The movement state's constructor sets this stage to Normal, which also raises
            // stateChanged.
            _movement = new MapStageMovementState(this, movingStageInfo, Managers.StageInfo.GetNavInfo(type));
        }
    }

    public void SetState(StageStateEnum state)
    {
        this.state = state;
        stateChanged = true;
    }

    public void Step(AStar aStar, Vector2i playerOrigin, Vector2i playerDestination)
    {
        if (_movement != null)
        {
            _movement.Step(aStar, playerOrigin, playerDestination);
        }
    }

    
    /// <summary>
    /// Only Destroyed and Exploding count as inactive; every other state, Fleeing included, is
    /// active.
    /// </summary>
    public bool IsActiveState ()
    {
        bool result = true;
        switch (state)
        {
            case StageStateEnum.Destroyed:
            case StageStateEnum.Exploding:
                result = false;
                break;
        }
        return result;
    }
    
    public override string ToString ()
    {
        return "[MapStage type = " + type + "; position = " + position + ";urgency = " + GetRepairUrgency() + "]";
    }
    
    /// <summary>
    /// A shield generator adds 1 and an inactive stage adds 2. So a destroyed shield generator
    /// scores 3, another destroyed stage 2, a working generator 1, and anything else 0.
    /// </summary>
    public int GetRepairUrgency ()
    {
        int result = 0;
        if (type.Equals(StageTypeEnum.ShieldGenerator))
        {
            result ++;
        }
        if (!IsActiveState())
        {
            result += 2;
        }
        return result;
    }

    public void DrawPath ()
    {
        if (_movement != null)
        {
            _movement.DrawPath();
        }
    }

    /// <summary>
    /// A destroyed stage with no destroyed sprite has nothing left to show.
    /// </summary>
    public bool ShouldRemove ()
    {
        return !IsActiveState() && !hasDestroyedSprite;
    }

    public bool CanMove()
    {
        return _movement != null && IsActiveState();
    }

    /// <summary>
    /// Tests each occupied offset from the stage's info, skipping cells outside the map, and stops
    /// at the first match. For example, offsets (0,0) and (1,0) at position (4,2) occupy (4,2) and
    /// (5,2).
    /// </summary>
    public bool Occupies (MapState mapState, Vector2i checkPosition)
    {
        Vector2i[] offsets = Managers.StageInfo.GetStage(type).GetOccupiedOffsets();
        bool result = false;
        for (int i = 0; i < offsets.Length && !result; i++)
        {
            Vector2i occupiedPosition = position + offsets[i];
            if (mapState.IsWithinMap (occupiedPosition))
            {
                result = result || occupiedPosition.Equals(checkPosition);
            }
        }
        return result;
    }

    /// <summary>
    /// Only stages with a movement state track awareness. Inactive stages reset to Unaware, and
    /// fleeing stages become Aware whether or not they see the player.
    /// </summary>
    public void UpdatePlayerAwareness()
    {
        if (_movement != null)
        {
            switch (state)
            {
                case StageStateEnum.Exploding:
                case StageStateEnum.Destroyed:
                    playerAwareness = AwarenessEnum.Unaware;
                    break;
                case StageStateEnum.Fleeing:
                    playerAwareness = AwarenessEnum.Aware;
                    break;
                case StageStateEnum.Normal:
                    UpdatePlayerAwareness_Normal();
                    break;
            }
        }
    }

    /// <summary>
    /// A two-step ladder. A first sighting gives Discovered and continued sighting gives Aware.
    /// Losing sight while Discovered or Aware gives Lost, and Lost or Unaware without sight gives
    /// Unaware.
    /// </summary>
    private void UpdatePlayerAwareness_Normal()
    {
        bool playerVisible = _movement.CanSeePlayer();
        switch (playerAwareness)
        {
            case AwarenessEnum.Unaware:
            case AwarenessEnum.Lost:
                playerAwareness = playerVisible ? AwarenessEnum.Discovered : AwarenessEnum.Unaware;
                break;
            case AwarenessEnum.Discovered:
            case AwarenessEnum.Aware:
                playerAwareness = playerVisible ? AwarenessEnum.Aware : AwarenessEnum.Lost;
                break;
        }
    }
}
