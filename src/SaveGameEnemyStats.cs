/*
 * Serializable save record of kill counts for one enemy type and elite flag.
 */
using System;

[Serializable]
public class SaveGameEnemyStats
{
	public EntityEnum enemy;
	public bool elite;
	public int killed;
	public int calsatiasKilledBy;
	public int pilotsKilledBy;
}
