/*
 * Creates pointer hints from a pool and sorts them into one group per hint type. A group is
 * created under the world canvas the first time its type is used, and adding or removing a hint
 * always goes through that type's group.
 */
using UnityEngine;

/// <summary>
/// This Manager deals with all of the Hint (a.k.a Arrows).
/// </summary>
public class HintsManager : BaseManager
{
    public Hint hintPrefab;
    public HintGroup hintGroupPrefab;

    private MyDictionary<HintType, HintGroup> _hintGroups = new MyDictionary<HintType, HintGroup>();
    private WorldCanvas _worldCanvas;
    private PoolManager _pool;

    protected override void Initialize()
    {
        base.Initialize();

        this._worldCanvas = Managers.WorldCanvas;
        this._pool = Managers.Pool;

        this.hintPrefab.EnsurePreloaded(this._pool, GameConstants.LargePreloadAmount);
        this.hintGroupPrefab.EnsurePreloaded(this._pool, -1);
    }

    public Hint AddHint(HintType type, IBounded pointAt, string hintText, Direction arrowDirection, Color color, bool pointAtCenter = false)
    {
        Hint hint = _pool.PopFromPool(this.hintPrefab);
        hint.Attach(pointAt, hintText, arrowDirection, color, pointAtCenter);

        HintGroup hintGroup = GetHintGroup(type);
        hintGroup.AddHint(hint);

        return hint;
    }

    public void RemoveHint(HintType type, IBounded pointAt, RemoveReasonEnum removeReason)
    {
        HintGroup hintGroup = GetHintGroup(type);

        // The group returns the hint attached to pointAt, or null if there is none, in which case
        // nothing is removed. The lookup above creates an empty group even for a type never used
        // before.
        Hint hint = hintGroup.RemoveHint(pointAt);
        if (hint != null)
        {
            hint.Remove(removeReason);
        }
    }


    public HintGroup GetHintGroup(HintType type)
    {
        // Needed because the pool and world canvas are cached in Initialize, and this method can
        // be called before it runs.
        EnsureInitialized();

        // Try to find the group with that type
        HintGroup hintGroup;
        if (!this._hintGroups.TryGetValue(type, out hintGroup))
        {
            // If it can't be found, create a new one
            hintGroup = _pool.PopFromPool(this.hintGroupPrefab, this._worldCanvas.transform);
            hintGroup.name = type.ToString() + " Hints";
            _hintGroups.Add(type, hintGroup);
        }
        return hintGroup;
    }

    public Color GetPlayerHintColor(int slot)
    {
        return GameConstants.PlayerColors[slot];
    }

    public Hint CreatePlayerNumberHint(int playerSlot, IBounded pointAt)
    {
        Color color = GetPlayerHintColor(playerSlot);
        // Slot 0 is labeled as player 1; the color comes from GameConstants.PlayerColors at the
        // same slot.
        return AddHint(HintType.Main, pointAt, string.Format(UIStrings.PlayerAbbreviation, playerSlot + 1), Direction.Down, color);
    }

}
