/*
 * Builds the world sequence from tier 1 to LastWorldTier. Each tier's center, or shortcut, world
 * is chosen to differ from the previous tier's center and to stay under a per-type cap on center
 * worlds. The tier's other worlds avoid the center's type and stay under a per-type cap on all
 * worlds. Lava is left out before tier 3. Every call to CreateWorldSequence resets the counts and
 * starts a new random sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldSequenceGenerator
{
    #region Constants

    private const int FirstPossibleLavaWorld = 3;
    
    #endregion

    private List<WorldTier> _worldTiers;
    private List<WorldType> _allWorldTypes = new List<WorldType>();

    /// <summary>
    /// Center worlds are counted separately from all worlds. The total counts include center worlds
    /// too.
    /// </summary>
    private MyDictionary<WorldType, int> _centralWorldTypeCount;
    private MyDictionary<WorldType, int> _totalWorldTypeCount;

    private int _maxCenterWorldsOfType;
    private int _maxTotalWorldsOfType;

    #region Generation

    private void Initialize()
    {
        _worldTiers = new List<WorldTier>();
        _allWorldTypes.Clear();
        _centralWorldTypeCount = new MyDictionary<WorldType, int>();
        _totalWorldTypeCount = new MyDictionary<WorldType, int>();

        foreach (WorldType type in System.Enum.GetValues(typeof(WorldType)))
        {
            if (type != WorldType.Undefined)
            {
                _allWorldTypes.Add(type);
                _centralWorldTypeCount.Add(type, 0);
                _totalWorldTypeCount.Add(type, 0);
            }
        }
    }

    public List<WorldTier> CreateWorldSequence()
    {
        Initialize();

        // Both caps are rounded up. For example, 6 tiers over 4 types allows 2 center worlds per
        // type. The total cap divides 12 by the type count.
        _maxCenterWorldsOfType = MathUtils.DivideCeil(GameConstants.LastWorldTier, _allWorldTypes.Count);
        _maxTotalWorldsOfType = MathUtils.DivideCeil(12, _allWorldTypes.Count);
        WorldType lastCenterWorldType = WorldType.Undefined;
        for (int i = 1; i <= GameConstants.LastWorldTier; i++)
        {
            // The previous center is excluded. For tier 1 that is Undefined, which is never a
            // candidate anyway.
            lastCenterWorldType = SelectWorldType(i, true, new []{lastCenterWorldType});
            AddWorldTier(i, lastCenterWorldType);
        }
        return _worldTiers;
    }

    #region World Tier

    private void AddWorldTier(int numTier, WorldType centerWorldType)
    {
        WorldTier worldTier = new WorldTier(numTier);
        int worldsPerTier = WorldManager.GetWorldsPerTier(numTier);
        for (int i = 0; i < worldsPerTier; i++)
        {
            bool isCenter = WorldManager.GetShortcutWorldIndex(numTier) == i;
            // Non-center worlds exclude only this tier's center type, so they can repeat one
            // another.
            WorldType worldType = isCenter ? centerWorldType : SelectWorldType(numTier, false, centerWorldType);
            worldTier.worlds.Add(new World(worldType, numTier, i));
            _totalWorldTypeCount[worldType]++;
            if (isCenter)
            {
                _centralWorldTypeCount[centerWorldType]++;
            }
        }
        _worldTiers.Add(worldTier);
    }

    private WorldType SelectWorldType(int numTier, bool isCenter, params WorldType[] exclude)
    {
        List<WorldType> possibleWorldTypes = new List<WorldType>();
        possibleWorldTypes.AddRange(_allWorldTypes);
        if (numTier < FirstPossibleLavaWorld)
        {
            possibleWorldTypes.Remove(WorldType.Lava);
        }
        for (int i = 0; i < exclude.Length; i++)
        {
            possibleWorldTypes.Remove(exclude[i]);
        }

        MyDictionary<WorldType, int> thisWorldTypeCount = isCenter ? _centralWorldTypeCount : _totalWorldTypeCount;
        int thisMaxWorldsOfType = isCenter ? _maxCenterWorldsOfType : _maxTotalWorldsOfType;
        // Runs backwards so RemoveAt does not skip entries. It stops at one candidate, so a type
        // already at its cap can still be returned rather than leaving nothing to choose.
        for (int i = possibleWorldTypes.Count - 1; i >= 0 && possibleWorldTypes.Count > 1; i--)
        {
            if (thisWorldTypeCount[possibleWorldTypes[i]] >= thisMaxWorldsOfType)
            {
                possibleWorldTypes.RemoveAt(i);
            }
        }

        return possibleWorldTypes.RandomElement();
    }

    #endregion

    #endregion
}
