/*
 * Holds the serializable data of one run: stats, active and dead players, world tiers, module
 * storage and shop stock. Initialize must run once to create the storage slots, which Reset later
 * only clears.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OngoingRun
{
	public RunState runState;

	public List<PlayerState> playerStates = new List<PlayerState>();

	public List<PlayerState> deadPlayerStates = new List<PlayerState>();

	public List<WorldTier> worldTiers;

	public ModuleSlot[] moduleStorage = new ModuleSlot[GameConstants.ModuleStorageCapacity];

	public ModuleSlot[] shopBuyModules;

	public void Initialize()
	{
		for (int i = 0; i < moduleStorage.Length; i++)
		{
			moduleStorage[i] = new ModuleSlot(ModuleLocationEnum.Storage, ModuleSlotType.Universal, FormType.None);
		}
		shopBuyModules = null;
		Reset(true);
	}

	public void ResetToMainMenu()
	{
		// Worlds are regenerated only when the run got past its starting tier. For example,
		// starting and reaching tier 1 keeps the current worlds.
		bool resetWorlds = runState.worldTierStarted != runState.worldTierReached;
		Reset(resetWorlds);
	}

	public void Reset(bool resetWorlds)
	{
		runState = new RunState(RunState.RunStateEnum.Ongoing);
		playerStates.Clear();
		deadPlayerStates.Clear();
		for (int i = 0; i < moduleStorage.Length; i++)
		{
			moduleStorage[i].Clear();
		}
		shopBuyModules = null;
		if (resetWorlds)
		{
			worldTiers = new WorldSequenceGenerator().CreateWorldSequence();
		}
	}
}
