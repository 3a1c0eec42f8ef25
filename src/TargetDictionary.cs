/*
 * Registry of targets grouped by target type and then by the attacking faction allowed to hit
 * them. GetTargets creates missing entries on demand, so it never returns null and hands back the
 * live list that Register and Unregister edit.
 */
using System.Collections.Generic;

public class TargetDictionary
{
	private MyDictionary<TargetTypeEnum, MyDictionary<FactionEnum, List<ITarget>>> _targets = new MyDictionary<TargetTypeEnum, MyDictionary<FactionEnum, List<ITarget>>>();

	public List<ITarget> GetTargets(FactionEnum attackerFaction, TargetTypeEnum type)
	{
		if (!_targets.ContainsKey(type))
		{
			_targets.Add(type, new MyDictionary<FactionEnum, List<ITarget>>());
		}
		if (!_targets[type].ContainsKey(attackerFaction))
		{
			_targets[type].Add(attackerFaction, new List<ITarget>());
		}
		return _targets[type][attackerFaction];
	}

	public void Register(ITarget target, List<FactionEnum> factions)
	{
		for (int i = 0; i < factions.Count; i++)
		{
			List<ITarget> targets = GetTargets(factions[i], target.GetTargetType());
			// Duplicates are logged instead of being added twice.
			if (targets.Contains(target))
			{
				Log.Err("Target '" + target + "' already registered as a target of faction '" + factions[i] + "'.");
			}
			else
			{
				targets.Add(target);
			}
		}
	}

	public void Unregister(ITarget target, List<FactionEnum> factions)
	{
		for (int i = 0; i < factions.Count; i++)
		{
			// The lookup uses the target's current type, which must match the type it had when
			// registered.
			if (!GetTargets(factions[i], target.GetTargetType()).Remove(target))
			{
				Log.Err("Target '" + target + "' not registered as a target of faction '" + factions[i] + "'; can't remove.");
			}
		}
	}
}
