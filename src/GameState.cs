/*
 * Exposes the current run through one persistent manager and tracks its player states. Nearly
 * every property reads or writes a field of the held OngoingRun or its runState, so _currentRun
 * must exist first; Initialize calls Reset, which creates it. Each player state is in one of two
 * lists, active or dead. RemovePlayer moves a state to the dead list. StartPlayer and RevivePlayer
 * move one back, matched by input method or slot. Slot lookups always search the active list by
 * playerSlot rather than by list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameState : BasePersistentManager
{
	public delegate void PlayerStateDelegate(PlayerState playerState);

	[HideInInspector]
	public StageTypeEnum currentStageType;

	[HideInInspector]
	public InputMethodEnum lastAcceptInputMethod;

	[HideInInspector]
	public bool showStudioLogo = true;

	[HideInInspector]
	public bool showLogoIntro = true;

	private OngoingRun _currentRun;

	/// <summary>
	/// Every run property below goes through this reference, so replacing it switches all of them
	/// to the new run at once.
	/// </summary>
	public OngoingRun CurrentRun
	{
		get
		{
			return _currentRun;
		}
		set
		{
			_currentRun = value;
		}
	}

	/// <summary>
	/// Returns the run's own list, so callers that add, remove or sort entries change the run
	/// directly.
	/// </summary>
	public List<PlayerState> PlayerStates
	{
		get
		{
			return _currentRun.playerStates;
		}
	}

	public List<PlayerState> DeadPlayers
	{
		get
		{
			return _currentRun.deadPlayerStates;
		}
	}

	public int Credits
	{
		get
		{
			return _currentRun.runState.remainingCredits;
		}
		set
		{
			_currentRun.runState.remainingCredits = value;
		}
	}

	public int ConsumedCredits
	{
		get
		{
			return _currentRun.runState.consumedCredits;
		}
		set
		{
			_currentRun.runState.consumedCredits = value;
		}
	}

	public int Scrap
	{
		get
		{
			return _currentRun.runState.remainingScrap;
		}
		set
		{
			_currentRun.runState.remainingScrap = value;
		}
	}

	public int WorldTierReached
	{
		get
		{
			return _currentRun.runState.worldTierReached;
		}
		set
		{
			_currentRun.runState.worldTierReached = value;
		}
	}

	public int WorldTierStarted
	{
		get
		{
			return _currentRun.runState.worldTierStarted;
		}
		set
		{
			_currentRun.runState.worldTierStarted = value;
		}
	}

	public int WorldIndexWithinTier
	{
		get
		{
			return _currentRun.runState.worldIndexWithinTier;
		}
		set
		{
			_currentRun.runState.worldIndexWithinTier = value;
		}
	}

	public int CollectedScrap
	{
		get
		{
			return _currentRun.runState.scrapCollected;
		}
		set
		{
			_currentRun.runState.scrapCollected = value;
		}
	}

	public int WorldsFullyConquered
	{
		get
		{
			return _currentRun.runState.worldsFullyConquered;
		}
		set
		{
			_currentRun.runState.worldsFullyConquered = value;
		}
	}

	public GameModeEnum GameMode
	{
		get
		{
			return _currentRun.runState.gameMode;
		}
		set
		{
			_currentRun.runState.gameMode = value;
		}
	}

	public ModuleSlot[] ModuleStorage
	{
		get
		{
			return _currentRun.moduleStorage;
		}
	}

	public ModuleSlot[] ShopBuyModules
	{
		get
		{
			return _currentRun.shopBuyModules;
		}
		set
		{
			_currentRun.shopBuyModules = value;
		}
	}

	public DateTime RunStartDateTime
	{
		get
		{
			return _currentRun.runState.dateStarted;
		}
		set
		{
			_currentRun.runState.dateStarted = value;
		}
	}

	public DateTime RunEndDateTime
	{
		get
		{
			return _currentRun.runState.dateEnded;
		}
		set
		{
			_currentRun.runState.dateEnded = value;
		}
	}

	/// <summary>
	/// Same value as CollectedScrap, converted to float and read-only.
	/// </summary>
	public float GetCollectedScrap
	{
		get
		{
			return _currentRun.runState.scrapCollected;
		}
	}

	public float GetRemainingScrap
	{
		get
		{
			return _currentRun.runState.remainingScrap;
		}
	}

	/// <summary>
	/// Same value as ScaledRunPlayTime, read-only.
	/// </summary>
	public float RunDuration
	{
		get
		{
			return _currentRun.runState.scaledPlayTime;
		}
	}

	public float ScaledRunPlayTime
	{
		get
		{
			return _currentRun.runState.scaledPlayTime;
		}
		set
		{
			_currentRun.runState.scaledPlayTime = value;
		}
	}

	public float UnscaledRunPlayTime
	{
		get
		{
			return _currentRun.runState.unscaledPlayTime;
		}
		set
		{
			_currentRun.runState.unscaledPlayTime = value;
		}
	}

	public List<RunState.CharacterUsage> CharacterUsageStats
	{
		get
		{
			return _currentRun.runState.characterUsageStats;
		}
	}

	public int MaxSimultaneousPlayers
	{
		get
		{
			return _currentRun.runState.maxSimultaneousPlayers;
		}
		set
		{
			_currentRun.runState.maxSimultaneousPlayers = value;
		}
	}

	protected override void Initialize()
	{
		Reset();
	}

	/// <summary>
	/// The first call builds a fresh run. Later calls reset the existing one, which keeps its
	/// module storage slots and may keep its worlds.
	/// </summary>
	public void Reset()
	{
		if (_currentRun == null)
		{
			_currentRun = new OngoingRun();
			_currentRun.Initialize();
		}
		else
		{
			_currentRun.ResetToMainMenu();
		}
		ResetDeliveryCapsuleState();
	}

	/// <summary>
	/// Marks each state in the active list for capsule delivery; dead states are not touched.
	/// </summary>
	public void ResetDeliveryCapsuleState()
	{
		foreach (PlayerState playerState in PlayerStates)
		{
			playerState.deliverViaCapsule = true;
		}
	}

	/// <summary>
	/// Counts only states that pass IsActive with the given flag, so the result can be lower than
	/// PlayerStates.Count.
	/// </summary>
	public int GetPlayerCount(bool includePlayerSelect = true)
	{
		int ret = 0;
		ForEachPlayerState(delegate
		{
			ret++;
		}, includePlayerSelect);
		return ret;
	}

	/// <summary>
	/// Scans slots upward from 0 and stops at the first one with no active state. For example, with
	/// slots 0 and 2 in use it returns 1. It returns -1 when all MaxPlayers slots are taken.
	/// </summary>
	public int GetLowestFreePlayerSlot()
	{
		int result = -1;
		for (int i = 0; i < GameConstants.MaxPlayers && result < 0; i++)
		{
			if (GetPlayerState(i) == null)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Scans slots downward from MaxPlayers - 1 and returns the first occupied one, or -1 if no
	/// active state exists.
	/// </summary>
	public int GetHighestPlayerSlotInUse()
	{
		int result = -1;
		for (int slot = GameConstants.MaxPlayers - 1; slot >= 0 && result < 0; slot--)
		{
			if (GetPlayerState(slot) != null)
			{
				result = slot;
			}
		}
		return result;
	}

	/// <summary>
	/// Sorts PlayerStates in place with PlayerState's own ordering before searching, so the list
	/// order changes as a side effect. It returns the state's position after sorting, or -1.
	/// </summary>
	public int GetPlayerOrder(int playerSlot)
	{
		int result = -1;
		PlayerStates.Sort();
		for (int i = 0; i < PlayerStates.Count && result < 0; i++)
		{
			if (PlayerStates[i].playerSlot == playerSlot)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// The loop does not stop at a match, so when several states share the method, the last one in
	/// the list is returned.
	/// </summary>
	public PlayerState GetPlayerStateByInputMethod(InputMethodEnum method)
	{
		PlayerState result = null;
		foreach (PlayerState playerState in PlayerStates)
		{
			if (playerState != null && playerState.inputMethod.Equals(method))
			{
				result = playerState;
			}
		}
		return result;
	}

	public void RemovePlayer(int playerSlot)
	{
		RemovePlayer(GetPlayerState(playerSlot));
	}

	/// <summary>
	/// Keeps the form in lastCalsatiaType so that RevivePlayer(int) can restore it, and moves the
	/// state into the dead list.
	/// </summary>
	public void RemovePlayer(PlayerState playerState)
	{
		// The state keeps its playerSlot and inputMethod, which the revive lookups later match
		// against.
		playerState.lastCalsatiaType = playerState.calsatiaType;
		playerState.calsatiaType = CalsatiaType.Unknown;
		DeadPlayers.Add(playerState);
		PlayerStates.Remove(playerState);
	}

	public bool IsActivePlayerSlot(int playerSlot)
	{
		bool result = false;
		for (int i = 0; i < PlayerStates.Count && !result; i++)
		{
			if (PlayerStates[i].playerSlot == playerSlot)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Only the active list is searched; a state in the dead list with this slot yields null.
	/// </summary>
	public PlayerState GetPlayerState(int playerSlot)
	{
		PlayerState result = null;
		for (int i = 0; i < PlayerStates.Count && result == null; i++)
		{
			if (PlayerStates[i].playerSlot == playerSlot)
			{
				result = PlayerStates[i];
			}
		}
		return result;
	}

	public void RemoveDeadPlayers()
	{
		// Walks backwards because RemovePlayer takes the entry out of PlayerStates. Walking
		// forward would skip the element that shifts into the removed index.
		for (int i = PlayerStates.Count - 1; i >= 0; i--)
		{
			if (!PlayerStates[i].IsAlive())
			{
				RemovePlayer(PlayerStates[i]);
			}
		}
	}

	/// <summary>
	/// Same as the overload below with includePlayerSelect set to true.
	/// </summary>
	public bool AnyPlayerAlive()
	{
		bool ret = false;
		ForEachPlayerState(delegate(PlayerState x)
		{
			ret = ret || x.IsAlive();
		}, true);
		return ret;
	}

	public bool AnyPlayerAlive(bool includePlayerSelect)
	{
		bool ret = false;
		ForEachPlayerState(delegate(PlayerState x)
		{
			ret = ret || x.IsAlive();
		}, includePlayerSelect);
		return ret;
	}

	public void ForEachPlayerState(PlayerStateDelegate action, bool includePlayerSelect)
	{
		for (int i = 0; i < PlayerStates.Count; i++)
		{
			if (PlayerStates[i].IsActive(includePlayerSelect))
			{
				action(PlayerStates[i]);
			}
		}
	}

	public void StartPlayer(InputMethodEnum inputMethod, int slot)
	{
		// Reuses a dead state when one exists and otherwise creates a new one. A reused state
		// keeps calsatiaType as Unknown, because only RevivePlayer(int) restores lastCalsatiaType.
		PlayerState playerState = RevivePlayer(inputMethod, slot) ?? new PlayerState();
		playerState.inputMethod = inputMethod;
		playerState.playerSlot = slot;
		PlayerStates.Add(playerState);
	}

	/// <summary>
	/// Picks a dead state by matching input method first, then by matching slot, and last takes the
	/// first dead state. It returns null only when the dead list is empty.
	/// </summary>
	private PlayerState RevivePlayer(InputMethodEnum inputMethod, int slot)
	{
		PlayerState playerState = null;
		if (DeadPlayers.Count > 0)
		{
			playerState = RevivePlayerByInputMethod(inputMethod);
			if (playerState == null)
			{
				playerState = RevivePlayerBySlot(slot);
			}
			if (playerState == null)
			{
				// This fallback also removes the state from DeadPlayers, so it is in one list only.
				playerState = DeadPlayers[0];
				DeadPlayers.RemoveAt(0);
			}
		}
		return playerState;
	}

	private PlayerState RevivePlayerByInputMethod(InputMethodEnum inputMethod)
	{
		PlayerState playerState = null;
		List<PlayerState> deadPlayers = DeadPlayers;
		// The loop condition ends the loop right after RemoveAt, so removing during iteration
		// shifts no element that is still to be checked.
		for (int i = 0; i < deadPlayers.Count && playerState == null; i++)
		{
			if (deadPlayers[i].inputMethod.Equals(inputMethod))
			{
				playerState = deadPlayers[i];
				deadPlayers.RemoveAt(i);
			}
		}
		return playerState;
	}

	private PlayerState RevivePlayerBySlot(int slot)
	{
		PlayerState playerState = null;
		List<PlayerState> deadPlayers = DeadPlayers;
		for (int i = 0; i < deadPlayers.Count && playerState == null; i++)
		{
			if (deadPlayers[i].playerSlot == slot)
			{
				playerState = deadPlayers[i];
				deadPlayers.RemoveAt(i);
			}
		}
		return playerState;
	}

	/// <summary>
	/// Moves to the first world of the next tier; WorldTierStarted is left unchanged.
	/// </summary>
	public void AdvanceWorld()
	{
		WorldTierReached++;
		WorldIndexWithinTier = 0;
	}

	/// <summary>
	/// Replaces the run's tiers with tiers 1 to LastWorldTier. Each tier holds the count of worlds
	/// of the given type that WorldManager reports for it.
	/// </summary>
	public void CreateDebugWorlds(WorldType worldType)
	{
		_currentRun.worldTiers = new List<WorldTier>();
		for (int i = 1; i <= GameConstants.LastWorldTier; i++)
		{
			WorldTier worldTier = new WorldTier(i);
			for (int j = 0; j < WorldManager.GetWorldsPerTier(i); j++)
			{
				worldTier.worlds.Add(new World(worldType, i, j));
			}
			_currentRun.worldTiers.Add(worldTier);
		}
	}

	public WorldTier GetWorldTier(int worldTier)
	{
		// Tier numbers are 1-based, so tier 1 is at index 0.
		return _currentRun.worldTiers[worldTier - 1];
	}

	public World GetWorld(int worldTier, int worldWithinTier)
	{
		return GetWorldTier(worldTier).worlds[worldWithinTier];
	}

	public World GetCurrentWorld()
	{
		return GetWorld(_currentRun.runState.worldTierReached, _currentRun.runState.worldIndexWithinTier);
	}

	/// <summary>
	/// True when any state in the active list has the SensorScramble passive module; dead states do
	/// not count.
	/// </summary>
	public bool ArePlayersStealthed()
	{
		bool result = false;
		foreach (PlayerState playerState in PlayerStates)
		{
			result = result || playerState.HasCalsatiaPassiveModule(ModuleEnum.SensorScramble);
		}
		return result;
	}

	public bool AreThereDeadPlayers()
	{
		return DeadPlayers.Count > 0;
	}

	public bool CanRevivePlayer()
	{
		return AreThereDeadPlayers();
	}

	public bool CanBuyCredit()
	{
		// Requires zero credits and exactly one state in the active list.
		return Credits == 0 && PlayerStates.Count == 1;
	}

	public PlayerState GetFirstDeadPlayer()
	{
		// Returns the first dead state without removing it, or null when none exist.
		PlayerState result = null;
		List<PlayerState> deadPlayers = DeadPlayers;
		if (deadPlayers.Count > 0)
		{
			result = deadPlayers[0];
		}
		return result;
	}

	/// <summary>
	/// Precondition: a dead state with this slot must exist. It restores the form saved by
	/// RemovePlayer and moves the state back to the active list.
	/// </summary>
	public PlayerState RevivePlayer(int slot)
	{
		PlayerState playerState = RevivePlayerBySlot(slot);
		playerState.calsatiaType = playerState.lastCalsatiaType;
		PlayerStates.Add(playerState);
		return playerState;
	}

	/// <summary>
	/// Fills each empty slot with the highest occupied slot above it. For example, with slots 0, 2
	/// and 3 in use, slot 1 is empty, slot 3 moves into it, and slots 0, 1 and 2 end up used.
	/// </summary>
	private void CompactPlayerSlots()
	{
		for (int i = 0; i < GameConstants.MaxPlayers; i++)
		{
			if (GetPlayerState(i) == null)
			{
				bool swapped = false;
				for (int slot = GameConstants.MaxPlayers - 1; slot > i && !swapped; slot--)
				{
					if (GetPlayerState(slot) != null)
					{
						SwapPlayers(slot, i);
						swapped = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Exchanges the two slot numbers on the active states and on any dead states holding them, so
	/// later revivals by slot follow the swap.
	/// </summary>
	private void SwapPlayers(int slotA, int slotB)
	{
		PlayerState playerStateA = GetPlayerState(slotA);
		PlayerState playerStateB = GetPlayerState(slotB);
		if (playerStateA != null)
		{
			playerStateA.playerSlot = slotB;
		}
		if (playerStateB != null)
		{
			playerStateB.playerSlot = slotA;
		}
		for (int i = 0; i < DeadPlayers.Count; i++)
		{
			PlayerState deadPlayer = DeadPlayers[i];
			if (deadPlayer.playerSlot == slotA)
			{
				deadPlayer.playerSlot = slotB;
			}
			else if (deadPlayer.playerSlot == slotB)
			{
				deadPlayer.playerSlot = slotA;
			}
		}
	}
}
