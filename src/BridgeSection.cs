/*
 * One span of a bridge. It gathers its child pillars and cables, spawns and sorts its slabs, and
 * gives each slab a side, a normalized distance and a lava-floating flag. Sections are linked to
 * their neighbours. When a pillar falls, this section and both neighbours recompute stability from
 * the pillar counts and push it to their slabs and cables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BridgeSection : BoundedSpawnable 
{
    public SimpleSpawner slabSpawner;

    private List<BridgePillar> _pillars = new List<BridgePillar>();
    private List<BridgeSlab> _slabs = new List<BridgeSlab>();
    private List<BridgeCable> _cables = new List<BridgeCable>();

    private BridgeSection _next;
    private BridgeSection _previous;

    private float _centerStability = 1;
    private float _leftStability = 1;
    private float _rightStability = 1;

    /// <summary>
    /// Pillar count taken at Initialize. It is the denominator for every stability ratio.
    /// </summary>
    private int _pillarsPerSection;

    private bool _burned;

    #region Initialization

    protected override void Initialize()
    {
        base.Initialize();

        _pillars.AddRange(GetComponentsInChildren<BridgePillar>());
        _cables.AddRange(GetComponentsInChildren<BridgeCable>());
        _pillarsPerSection = _pillars.Count;

        for (int i = 0; i < _pillars.Count; i++)
        {
            _pillars[i].SetBridgeSection(this);
        }
    }

    public override void Spawn(SpawnCauseEnum cause)
    {
        base.Spawn(cause);

        slabSpawner.Spawn();

        _slabs.AddRange(slabSpawner.GetComponentsInChildren<BridgeSlab>());
        // Sorted by x so that index order runs left to right.
        _slabs.Sort(BridgeSlab.XComparer);

        // The leftmost slab's distance from the section's x is the divisor. A slab at that
        // distance gets 1, and one at the section's x gets 0.
        float maxDistance = GetDistanceToPillar(_slabs[0]);
        float shadowY = _pillars[0].GetBounds().min.y;
        // Slabs past this index count as right. For example, with 7 slabs the index is 3, so slabs
        // 4 to 6 are right.
        float middleSlabIndex = _slabs.Count / 2;
        int nextFloatingSlabIndex = 0;
        for (int i = 0; i < _slabs.Count; i++)
        {
            // The third argument is isRight and the fourth floatsOnLava: a slab floats only where
            // i equals nextFloatingSlabIndex.
            _slabs[i].AttachToBridge(this, GetDistanceToPillar(_slabs[i]) / maxDistance, i > middleSlabIndex, i == nextFloatingSlabIndex);
            _slabs[i].SetShadowY(shadowY);
            if (i == nextFloatingSlabIndex)
            {
                // The next floating slab lies a random number of slabs further on, so floating
                // slabs are spread unevenly.
                nextFloatingSlabIndex = i + RandomUtils.Range(1, 4);
            }
        }

        float middleCableIndex = _cables.Count / 2;
        for (int i = 0; i < _cables.Count; i++)
        {
            _cables[i].Init(this, i > middleCableIndex);
        }
    }

    private float GetDistanceToPillar(BridgeSlab slab)
    {
        // Only horizontal distance counts.
        return Mathf.Abs(slab.transform.position.x - transform.position.x);
    }

    #endregion

    public void SetNext(BridgeSection next)
    {
        _next = next;
        // Sets both directions of the link.
        next._previous = this;
    }

    public void PillarDestroyed(BridgePillar pillar)
    {
        _pillars.Remove(pillar);
        // Only the section that lost a pillar propagates. Neighbours recompute with propagate
        // false so the update does not bounce back.
        OnPillarDestroyed(true);
    }

    private void OnPillarDestroyed(bool propagate)
    {
        // A missing neighbour counts as full strength, so the bridge's ends are not weakened by
        // having no neighbour.
        int numPillarsLeft = _pillarsPerSection;
        int numPillarsRight = _pillarsPerSection;

        if (_previous != null)
        {
            numPillarsLeft = _previous._pillars.Count;

            if (propagate)
            {
                _previous.OnPillarDestroyed(false);
            }
        }

        if (_next != null)
        {
            numPillarsRight = _next._pillars.Count;

            if (propagate)
            {
                _next.OnPillarDestroyed(false);
            }
        }

        // For example, with 4 pillars per section and 1 lost, center stability is 0.75.
        _centerStability = (float) _pillars.Count / _pillarsPerSection;
        _rightStability = (float) numPillarsRight / _pillarsPerSection;
        _leftStability = (float) numPillarsLeft / _pillarsPerSection;

        for (int i = 0; i < _slabs.Count; i++)
        {
            _slabs[i].UpdateStability();
        }
        for (int i = 0; i < _cables.Count; i++)
        {
            _cables[i].UpdateStability();
        }
    }

    public float GetStability(float distanceToPillars, bool right)
    {
        // The weight of the side value grows from 0.1 at distance 0 to 0.5 at distance 1. With
        // center 0.75, right 1 and distance 1, the result is lerp(0.75, 1, 0.5) = 0.875.
        float discrepancy = 0.1f + distanceToPillars * 0.4f;
        float directional = right ? _rightStability : _leftStability;
        return Mathf.Lerp(_centerStability, directional, discrepancy);
    }

    public bool GetBurned()
    {
        return _burned;
    }

    public void SetBurned(bool burned)
    {
        _burned = burned;
    }
}
