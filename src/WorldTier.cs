/*
 * A serializable tier number with its list of worlds. GetShortcutWorld picks the world at the
 * index that WorldManager.GetShortcutWorldIndex returns for this tier.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WorldTier
{
	public WorldTier(int tier)
	{
		this.tier = tier;
	}

	public World GetShortcutWorld()
	{
		return worlds[WorldManager.GetShortcutWorldIndex(tier)];
    }

    public int tier;
    public List<World> worlds = new List<World>();
}
