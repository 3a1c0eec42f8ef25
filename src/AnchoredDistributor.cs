/*
 * Hands out positions from the child Anchor components gathered at initialization: GetNextPosition
 * returns the current anchor, AddElement advances to the next one, IsDone reports when all have
 * been used, and ResetDistributor rewinds to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnchoredDistributor : BaseDistributor, ISpawnLimiter
{
    private List<Anchor> _anchors = new List<Anchor>();
    private int _currentAnchor = 0;

    protected override void Initialize()
    {
        base.Initialize();
        _anchors.AddRange(GetComponentsInChildren<Anchor>());
    }

    public override void ResetDistributor()
    {
        _currentAnchor = 0;
    }

    public override Vector2 GetNextPosition(Spawnable spawnable)
    {
        EnsureInitialized();
        return _anchors[_currentAnchor].transform.position;
    }

    public void AddElement() => _currentAnchor++;
    public bool IsDone()
    {
        EnsureInitialized();
        return _currentAnchor >= _anchors.Count;
    }
}
