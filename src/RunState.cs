/*
 * Serializable record of one run: its outcome, player count, scrap, credits, world tier progress,
 * dates, play time and the list of character picks in order. The helpers answer achievement-style
 * questions from the picks, such as whether only one calsatia was used or whether a successful run
 * ended with one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RunState
{
	public enum RunStateEnum
	{
		Unknown = 0,
		Ongoing = 10,
		Succeeded = 20,
		Failed = 30
	}

	public RunStateEnum currentState;
	/// <summary>
	/// FinishedWithCalsatia checks slots 0 to this value minus one.
	/// </summary>
	public int maxSimultaneousPlayers = 0;
	public int remainingScrap = 0;
	public int scrapCollected = 0;
	public GameModeEnum gameMode = GameModeEnum.Conquest;

	// World tier handling.
	public int worldTierStarted = 1;
	public int worldTierReached = 1;
	public int worldsFullyConquered = 0;
	public int worldIndexWithinTier = 0;

	// Credit handling.
	public int remainingCredits = GameConstants.StartingCredits;
	public int consumedCredits = 0;

	/// <summary>
	/// Entries are added over time, so later ones are newer. GetLastCalsatiaUsed depends on that
	/// order.
	/// </summary>
	public List<CharacterUsage> characterUsageStats = new List<CharacterUsage>();

	public DateTime dateStarted;
	public DateTime dateEnded;

	/// <summary>
	/// Two clocks are kept, so slowed or paused time can be told apart from wall time.
	/// </summary>
	public float scaledPlayTime = 0;	// In seconds, with timescale applied.	
	public float unscaledPlayTime = 0;	// In seconds, ignoring timescale.
	// Add cases in ToString()!

	public RunState(RunStateEnum state)
	{
		currentState = state;
	}

	public override string ToString()
	{
		string runStateString = string.Format("State: {0}, Start date: {1}, End date: {2}, Play time: {3}, All time: {4}, Players: {5}," + 
		                                      " Credits consumed: {6}, Remaining credits: {7}, Scrap collected: {8}, Remaining scrap: {9}," + 
		                                      " World tier started: {10}, World tier reached: {11}, World within tier: {12}, Worlds fully conquered: {13}", 
		                                      currentState.ToString(), dateStarted, dateEnded, scaledPlayTime, unscaledPlayTime, maxSimultaneousPlayers, 
		                                      consumedCredits, remainingCredits, scrapCollected, remainingScrap, 
		                                      worldTierStarted, worldTierReached, worldIndexWithinTier, worldsFullyConquered);


		// Adds one suffix per pick, in list order.
		for (int i = 0; i < characterUsageStats.Count; i++)
		{
			CharacterUsage characterUsage = characterUsageStats[i];
			runStateString += string.Format(", P{0} used {1} with palette {2}", characterUsage.playerSlot, 
				characterUsage.calsatia, characterUsage.paletteIndex);
		}
        return runStateString;
	}

	/// <summary>
	/// An empty list returns true. The loop stops at the first pick of another calsatia.
	/// </summary>
	public bool OnlyUsesCalsatia(CalsatiaType calsatia)
	{
		bool onlyCalsatia = true;
		for (int i = 0; i < characterUsageStats.Count && onlyCalsatia; i++)
		{
			onlyCalsatia = characterUsageStats[i].calsatia == calsatia;
		}
		return onlyCalsatia;
	}

	/// <summary>
	/// False unless the run succeeded. Otherwise true if any slot's most recent pick is the given
	/// calsatia.
	/// </summary>
	public bool FinishedWithCalsatia(CalsatiaType calsatia)
	{
		bool hasFinishedWithCalsatia = currentState == RunStateEnum.Succeeded;
		if (hasFinishedWithCalsatia)
		{
			hasFinishedWithCalsatia = false;
			for (int i = 0; i < maxSimultaneousPlayers && !hasFinishedWithCalsatia; i++)
			{
				// A slot with no picks yields Unknown, which matches only when Unknown is the
				// calsatia asked about.
				hasFinishedWithCalsatia = GetLastCalsatiaUsed(i) == calsatia;
			}
		}
		return hasFinishedWithCalsatia;
	}

	private CalsatiaType GetLastCalsatiaUsed(int playerSlot)
	{
		CalsatiaType lastCalsatiaUsed = CalsatiaType.Unknown;
		// Scans from the newest entry backward and stops at the first match for the slot; returns
		// Unknown if the slot never picked a calsatia.
		for (int i = characterUsageStats.Count - 1; i >= 0 && lastCalsatiaUsed == CalsatiaType.Unknown; i--)
		{
			if (characterUsageStats[i].playerSlot == playerSlot)
			{
				lastCalsatiaUsed = characterUsageStats[i].calsatia;
			}
		}
		return lastCalsatiaUsed;
	}

	#region Inner Classes

	[Serializable]
	public class CharacterUsage
	{
		public int playerSlot;
		public CalsatiaType calsatia;
		public int paletteIndex;

		public CharacterUsage(int playerSlot, CalsatiaType calsatia, int paletteIndex)
		{
			this.playerSlot = playerSlot;
			this.calsatia = calsatia;
			this.paletteIndex = paletteIndex;
		}
	}

	#endregion
}
