/*
 * Keeps a list of active debuffs for each target and answers queries about which targets or
 * buildings carry a given debuff type. Buildings are reached through weak points, whose damage
 * receiver is the building.
 */
using System.Collections.Generic;

public class DebuffManager
	: BaseManager
{
	private MyDictionary<ITarget,List<BaseDebuff>> _debuffs = new MyDictionary<ITarget, List<BaseDebuff>>();

	public BaseDebuff GetDebuff( ITarget target, DebuffType debuffType )
	{
		BaseDebuff debuff = null;
		if ( _debuffs.ContainsKey( target ) )
		{
			// There is no early exit, so when a target holds several debuffs of the same type, the
			// last one in its list is returned.
			for ( var i = 0; i < _debuffs[ target ].Count; i++ )
			{
				if ( _debuffs[ target ][ i ].GetDebuffType() == debuffType )
				{
					debuff = _debuffs[ target ][ i ];
				}
			}
		}
		return debuff;
	}

	public List<BaseDebuff> GetDebuffs( ITarget target )
	{
		List<BaseDebuff> debuffs;
		// Looking up an unknown target adds an empty list for it, so Remove and plain queries also
		// create entries. The scans below skip such targets because GetDebuff finds nothing in an
		// empty list.
		if ( !_debuffs.TryGetValue( target, out debuffs ) )
		{
			debuffs = new List<BaseDebuff>();
			_debuffs.Add( target, debuffs );
		}
		return debuffs;
	}

	public void Apply( BaseDebuff debuff, ITarget target )
	{
		GetDebuffs( target ).Add( debuff );

		Managers.Achievements.OnDebuffApplied( debuff, target );
	}

	public void Remove( BaseDebuff debuff, ITarget target )
	{
		GetDebuffs( target ).Remove( debuff );
	}

	public HashSet<Building> GetDebuffedBuildings( DebuffType debuffType )
	{
		// A set, so a building with several debuffed weak points is listed only once.
		HashSet<Building> debuffedBuildings = new HashSet<Building>();
		foreach ( var target in _debuffs.Keys )
		{
			var debuff = GetDebuff( target, debuffType );
			if ( debuff != null &&
			     target is WeakPoint weakPoint &&
			     weakPoint.GetDamageReceiver() is Building building )
			{
				debuffedBuildings.Add( building );
			}
		}

		return debuffedBuildings;
	}

	public int CountDebuffedTargets( DebuffType debuffType, FactionEnum faction )
	{
		int total = 0;
		foreach ( var target in _debuffs.Keys )
		{
			var debuff = GetDebuff( target, debuffType );
			// This counts targets, not debuffs: a target with two matching debuffs adds one.
			if ( debuff != null &&
			     target.GetFaction() == faction )
			{
				total++;
			}
		}

		return total;
	}

	public bool IsBuildingDebuffed( Building building, DebuffType debuffType )
	{
		bool isDebuffed = false;

		foreach ( var target in _debuffs.Keys )
		{
			var debuff = GetDebuff( target, debuffType );
			if ( debuff != null &&
			     target is WeakPoint weakPoint &&
			     weakPoint.GetDamageReceiver().Equals( building ) )
			{
				isDebuffed = true;
			}
		}

		return isDebuffed;
	}
}
