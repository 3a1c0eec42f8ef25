/*
 * Maps each navigation type to its cost. A type missing from the map cannot be navigated, and an
 * empty map means no navigation at all.
 */
using System;

[Serializable]
public class MapNavCost
{
	public MapNavEnum type;
	public int cost;
	public MapNavCost () {}
}

[Serializable]
public class MapNavInfo
{
	private MyDictionary<MapNavEnum, MapNavCost> _navCosts = new MyDictionary<MapNavEnum, MapNavCost>();
	
	#region Init
	public MapNavInfo () {}
	public MapNavInfo (MapNavCost[] navigationCosts) {
		for (int i = 0; i < navigationCosts.Length; i++) {
			_navCosts.Add(navigationCosts[i].type, navigationCosts[i]);
		}
	}
	#endregion

	#region Logic
	public int GetCost (MapNavEnum navigation) {
		// The lookup has no fallback for a missing type, so CanNavigate(navigation) should be
		// checked first.
		return _navCosts[navigation].cost;
	}
	public bool CanNavigate () {
		return _navCosts.Count > 0;
	}
	public bool CanNavigate (MapNavEnum navigation) {
		return _navCosts.ContainsKey(navigation);
	}
	#endregion
}
