/*
 * Faction-only damage source that does nothing on outgoing damage and reports no game object, no
 * parent, the origin as centre, not elite and facing left.
 */
using UnityEngine;

public class SimpleDamageSource : IDamageSource, IComponent
{
	private FactionEnum _faction;

	public SimpleDamageSource(FactionEnum faction)
	{
		_faction = faction;
	}

	public FactionEnum GetFaction()
	{
		return _faction;
	}

	public void AdjustOutgoingDamage(ActualDamage damage, IDamageable target)
	{
	}

	public void OnOutgoingDamage(DamageResult result, IDamageable target)
	{
	}

	public GameObject GetGameObject()
	{
		return null;
	}

	public IDamageSource GetParentDamageSource(bool traverseSubEntities = false)
	{
		return null;
	}

	public Vector2 GetCenter()
	{
		return Vector2.zero;
	}

	public bool IsElite()
	{
		return false;
	}

	public bool IsFacingRight()
	{
		// Guard blocks only when the facings differ, so only a right-facing guard can block this
		// source.
		return false;
	}
}
