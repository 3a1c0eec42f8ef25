/*
 * Builds the shield generator boss title from its code, the number of EnemySubEntity children, and
 * the nickname configured for the nearest turret count.
 */
using System;
using UnityEngine;

public class ShieldGeneratorBossName : BaseBossName
{
	[Serializable]
	public class TurretCountNickname
	{
		public int turretCount;
		public string nickname;
	}

	public TurretCountNickname[] nicknames;

	protected override string GetBossName()
	{
		EnemySubEntity[] subEntities = GetComponentsInChildren<EnemySubEntity>();
		// Only active sub-entities are counted, since GetComponentsInChildren skips inactive
		// objects by default.
		return string.Format("{0}-{1} '{2}'",
			EnemyStrings.GetCode(EntityEnum.ShieldGenerator), subEntities.Length, GetNickname(subEntities.Length));
	}

	/// <summary>
	/// The nearest configured count wins, with ties going to the earlier entry, and an empty list
	/// gives an empty nickname. For example, counts 2 and 6 with 5 turrets pick the entry for 6.
	/// </summary>
	private string GetNickname(int turretCount)
	{
		var closestNickname = string.Empty;
		int closestDifference = int.MaxValue;
		for (var i = 0; i < nicknames.Length; i++)
		{
			int currentDifference = Mathf.Abs(nicknames[i].turretCount - turretCount);
			if (currentDifference < closestDifference)
			{
				closestDifference = currentDifference;
				closestNickname = nicknames[i].nickname;
			}
		}

		return closestNickname;
	}
}
