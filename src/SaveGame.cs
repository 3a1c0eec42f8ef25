/*
 * Holds the player's persistent progress as a binary-serialized object, along with the versioned
 * classes used to read it back. SaveGame keeps counters and collections for unlocks, tutorials,
 * hazards, enemy statistics and finished runs, and its methods look up entries or create them on
 * demand. Both SaveGame and SaveGame_V3 implement EnsureIntegrity through ISaveGame. The current
 * class repairs itself in place, while V3 copies its fields into a new SaveGame_V4 and then runs
 * that object's own check. Binary deserialization runs neither constructors nor field
 * initializers, so collection fields can arrive null and EnsureInitialized must run before any
 * method reads them.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

/* HOW TO MODIFY THE SAVE FORMAT
 * 
 * You must take care when modifying the save format so that what is loaded from existing save files will work.
 * 
 * 
 * IF MODIFYING AN EXISTING OBJECT USED IN SAVE GAME
 * 
 * If an object's fields are not saved, but logic is defined to save them in some other way, it's not a problem
 * 
 * If an object's fields are saved, messing around with them is likely to cause save games to load incorrectly, causing errors or allowing save games to be forged
 * 
 * If an existing object is still needed, try to just add a new field on to it, so that it defaults to null (or a sensible default for a NonSerializedAttribute field)
 * 
 * 
 * IF MODIFYING VERSIONED SAVE GAMES
 * 
 * Consider if your save change will work OK in the latest version of the save format
 *  e.g. SaveGame_V4
 * 
 * If it will work, then go ahead
 * 
 * If it will not, make a new class with the next version number, e.g. SaveGame_V5
 * 
 * Update SaveGameUtils.CreateSaveGame to return your new version
 * 
 * Modify SaveGameBinder.cs to allow e.g. SaveGame_V5 to load OK
 * 
 * Modify SaveGameUtils.LoadAndVerifySave or any other relevant methods to understand and upconvert previous versions of the save game
 * 
 * 
 */

// These are the save games that save manager writes now and loads with binary serialization / deserialization
// When making changes, CREATE A NEW VERSIONED SAVE GAME	
[Serializable]
public abstract class SaveGame : ISaveGame
{
	// THE ONLY PERMITTED FIELDS GO HERE
	
	public int saveGameVersion = GameConstants.SaveGameVersion;
	
	/// <summary>
	/// Highest world tier reached; SaveManager treats every world at or below this number as seen.
	/// </summary>
	public int lastWorldSeen = 1;
	/// <summary>
	/// Highest world with a shortcut; EnsureIntegrity raises any value below 1 back to 1.
	/// </summary>
	public int lastWorldShortcut = 1;
	public List<TutorialType> displayedTutorials; // NOTICE ME, SENPAI! null check
	/// <summary>
	/// SaveManager.Cores clamps writes at zero, but code that sets this field directly bypasses
	/// that clamp.
	/// </summary>
	public int cores;
	
	public List<RunState> completedRuns = new List<RunState>();
	/// <summary>
	/// Holds only modules that SetModuleUnlockState has recorded; any module without an entry falls
	/// back to its own default state.
	/// </summary>
	public List<SaveGameModuleUnlock> moduleUnlocks; // NOTICE ME, SENPAI! null check
	/// <summary>
	/// IsMusicUnlocked builds a fresh SaveGameMusicUnlock for each query, so a lookup matches a
	/// stored entry only through that type's equality and hashing.
	/// </summary>
	public HashSet<SaveGameMusicUnlock> musicUnlocks; // NOTICE ME, SENPAI! null check
	/// <summary>
	/// Palette count per Calsatia; a Calsatia with no entry counts as zero.
	/// </summary>
	public List<SaveGameCalsatiaPaletteUnlock> calsatiaPaletteUnlocks; // NOTICE ME, SENPAI! null check
	
	public HashSet<AchievementEnum> unlockedAchievements = new HashSet<AchievementEnum>();
	public List<SaveGameEnemyStats> enemyStats = new List<SaveGameEnemyStats>();
	public HashSet<HazardEnum> encounteredHazards = new HashSet<HazardEnum>();
	
	/// <summary>
	/// Null whenever no run is suspended; SaveManager checks this to decide whether a restore is
	/// available.
	/// </summary>
	public OngoingRun suspendedRun;

	/// <summary>
	/// A save created here gets its containers from field initializers and this call, whereas a
	/// deserialized save skips both and relies on EnsureIntegrity.
	/// </summary>
	public SaveGame()
	{
		EnsureInitialized();
	}
	
	// THESE ARE THE ONLY METHODS PERMITTED

	// Make sure new containers are initialized
	public void EnsureInitialized()
	{
		// Only null fields are replaced, so loaded data survives and calling this repeatedly is
		// harmless.
		if (displayedTutorials == null) { displayedTutorials = new List<TutorialType>(); }
		if (moduleUnlocks == null) { moduleUnlocks = new List<SaveGameModuleUnlock>(); }
		if (musicUnlocks == null) { musicUnlocks = new HashSet<SaveGameMusicUnlock>(); }
		if (calsatiaPaletteUnlocks == null) { calsatiaPaletteUnlocks = new List<SaveGameCalsatiaPaletteUnlock>(); }
		if (completedRuns == null) { completedRuns = new List<RunState>(); }
		if (enemyStats == null) { enemyStats = new List<SaveGameEnemyStats>(); }
		if (unlockedAchievements == null) { unlockedAchievements = new HashSet<AchievementEnum>(); }
		if (encounteredHazards == null) { encounteredHazards = new HashSet<HazardEnum>(); }
	}
	
	/// <summary>
	/// Only the stored version number changes, along with a log line; no field data is converted
	/// here.
	/// </summary>
	public void UpdateToVersion(int newVersion)
	{
		if (saveGameVersion != newVersion)
		{
			Log.Debug("Updating save game from version " + saveGameVersion + " to version " + newVersion);
			
			saveGameVersion = newVersion;
		}
	}
	
	public bool WasTutorialDisplayed(TutorialType tutorialType)
	{
		return displayedTutorials.Contains(tutorialType);
	}
	
	/// <summary>
	/// Checking first keeps the list free of repeats: a tutorial is added only when absent and
	/// removed only when present.
	/// </summary>
	public void SetTutorialDisplayed(TutorialType tutorialType, bool displayed)
	{
		bool tutorialDisplayed = WasTutorialDisplayed(tutorialType);
		
		if (tutorialDisplayed && !displayed)
		{
			displayedTutorials.Remove(tutorialType);
		}
		else if (!tutorialDisplayed && displayed)
		{
			displayedTutorials.Add(tutorialType);
		}
	}
	
	public void ResetTutorials()
	{
		displayedTutorials.Clear();
	}
	
	/// <summary>
	/// Walks every defined TutorialType, so passing false removes all of them and passing true adds
	/// any that are missing.
	/// </summary>
	public void SetAllTutorialsRead(bool read)
	{
		foreach (TutorialType tutorialType in Enum.GetValues(typeof (TutorialType)))
		{
			SetTutorialDisplayed(tutorialType, read);
		}
	}
	
	/// <summary>
	/// Marking all skips HazardEnum.None, while clearing removes every entry, including None if it
	/// was ever stored.
	/// </summary>
	public void SetAllHazardsEncountered(bool encountered)
	{
		if (encountered)
		{
			foreach (HazardEnum hazard in Enum.GetValues(typeof (HazardEnum)))
			{
				// Setting hazard to none is probably not what we want
				if (hazard != HazardEnum.None)
				{
					SetHazardEncountered(hazard);
				}
			}
		}
		else
		{
			encounteredHazards.Clear();
		}
	}
	
	/// <summary>
	/// Linear search that stops at the first match; a module without an entry returns
	/// GetDefaultUnlockState, so an unrecorded module is not necessarily locked.
	/// </summary>
	public UnlockStateEnum GetModuleUnlockState(ModuleEnum module)
	{
		UnlockStateEnum unlockState = module.GetDefaultUnlockState();
		bool moduleFound = false;
		
		for (int i = 0; i < moduleUnlocks.Count && !moduleFound; i++)
		{
			if (moduleUnlocks[i].module == module)
			{
				unlockState = moduleUnlocks[i].unlockState;
				moduleFound = true;
			}
		}
		
		return unlockState;
	}
	
	/// <summary>
	/// Updates the first matching entry in place or appends a new one, so this method never creates
	/// a second entry for the same module.
	/// </summary>
	public void SetModuleUnlockState(ModuleEnum module, UnlockStateEnum unlockState)
	{
		bool moduleFound = false;
		
		for (int i = 0; i < moduleUnlocks.Count && !moduleFound; i++)
		{
			if (moduleUnlocks[i].module == module)
			{
				moduleUnlocks[i].unlockState = unlockState;
				moduleFound = true;
			}
		}
		
		// New entry
		if (!moduleFound)
		{
			SaveGameModuleUnlock saveModuleUnlock = new SaveGameModuleUnlock();
			saveModuleUnlock.module = module;
			saveModuleUnlock.unlockState = unlockState;
			moduleUnlocks.Add(saveModuleUnlock);
		}
	}
	
	public bool IsMusicUnlocked(MusicType musicType, WorldType worldType)
	{
		return musicUnlocks.Contains(new SaveGameMusicUnlock(musicType, worldType));
	}
	
	/// <summary>
	/// Returns true only when the pair was not already present, and SaveManager relies on this to
	/// skip redundant writes.
	/// </summary>
	public bool SetMusicUnlocked(MusicType musicType, WorldType worldType)
	{
		return musicUnlocks.Add(new SaveGameMusicUnlock(musicType, worldType));
	}
	
	public bool WasHazardEncountered(HazardEnum hazard)
	{
		return encounteredHazards.Contains(hazard);
	}
	
	/// <summary>
	/// Returns true only for a newly added hazard; SaveManager writes to disk only in that case.
	/// </summary>
	public bool SetHazardEncountered(HazardEnum hazard)
	{
		return encounteredHazards.Add(hazard);
	}
	
	/// <summary>
	/// Returns 0 for a Calsatia with no entry; the stored count is returned unchanged, with no
	/// upper bound.
	/// </summary>
	public int GetUnlockedPalettes(CalsatiaType calsatia)
	{
		int unlockedPalettes = 0;
		bool calsatiaFound = false;
		
		for (int i = 0; i < calsatiaPaletteUnlocks.Count && !calsatiaFound; i++)
		{
			if (calsatiaPaletteUnlocks[i].calsatia == calsatia)
			{
				unlockedPalettes = calsatiaPaletteUnlocks[i].palettes;
				calsatiaFound = true;
			}
		}
		
		return unlockedPalettes;
	}
	
	/// <summary>
	/// The first unlock creates an entry with a count of 1 and each later call adds 1, so three
	/// calls give 3.
	/// </summary>
	public void UnlockNextPalette(CalsatiaType calsatia)
	{
		bool calsatiaFound = false;
		
		for (int i = 0; i < calsatiaPaletteUnlocks.Count && !calsatiaFound; i++)
		{
			if (calsatiaPaletteUnlocks[i].calsatia == calsatia)
			{
				calsatiaPaletteUnlocks[i].palettes += 1;
				calsatiaFound = true;
			}
		}
		
		// New entry
		if (!calsatiaFound)
		{
			SaveGameCalsatiaPaletteUnlock saveCalsatiaPaletteUnlock = new SaveGameCalsatiaPaletteUnlock();
			saveCalsatiaPaletteUnlock.calsatia = calsatia;
			saveCalsatiaPaletteUnlock.palettes = 1;
			calsatiaPaletteUnlocks.Add(saveCalsatiaPaletteUnlock);
		}
	}
	
	/// <summary>
	/// GetEnemyStats creates the record when it is missing, so the first kill of a new enemy leaves
	/// killed at 1.
	/// </summary>
	public void EnemyKilled(EntityEnum enemy, bool elite)
	{
		SaveGameEnemyStats enemyStats = GetEnemyStats(enemy, elite);
		enemyStats.killed++;
	}
	
	/// <summary>
	/// pilotKilled picks the counter: true raises pilotsKilledBy and false raises
	/// calsatiasKilledBy.
	/// </summary>
	public void KilledByEnemy(EntityEnum enemy, bool elite, bool pilotKilled)
	{
		SaveGameEnemyStats enemyStats = GetEnemyStats(enemy, elite);
		
		if (pilotKilled)
		{
			enemyStats.pilotsKilledBy++;
		}
		else
		{
			enemyStats.calsatiasKilledBy++;
		}
	}
	
	/// <summary>
	/// Records are keyed by enemy and elite together, so elite and normal versions of one enemy
	/// keep separate counts. A missing record is created and added, which means this getter also
	/// changes the list; the local variable shadows the field, hence the this. prefix.
	/// </summary>
	public SaveGameEnemyStats GetEnemyStats(EntityEnum enemy, bool elite)
	{
		SaveGameEnemyStats enemyStats = null;
		
		for (int i = 0; i < this.enemyStats.Count && enemyStats == null; i++)
		{
			if (this.enemyStats[i].enemy == enemy &&
				this.enemyStats[i].elite == elite)
			{
				enemyStats = this.enemyStats[i];
			}
		}
		
		if (enemyStats == null)
		{
			enemyStats = new SaveGameEnemyStats();
			enemyStats.enemy = enemy;
			enemyStats.elite = elite;
			this.enemyStats.Add(enemyStats);
		}
		
		return enemyStats;
	}

	/// <summary>
	/// Repairs the current format in place: containers first, then lastWorldShortcut, where 0
	/// becomes 1. wasChanged is only ever set to true, never cleared, so callers pass their running
	/// flag.
	/// </summary>
	public ISaveGame EnsureIntegrity(ref bool wasChanged)
	{
		EnsureInitialized();

		if (lastWorldShortcut < 1)
		{
			lastWorldShortcut = 1;
			wasChanged = true;
		}

		return this;
	}
}

// This is only used by SaveGameUtils when reading old save formats
// Put any new fields in SaveGame above, make a new SaveGame_VX and do not modify existing ones to maintain compatibility

[Serializable]
public class SaveGame_V3 : ISaveGame
{
	// These are safe to keep around to facilitate upconvert
	public int saveGameVersion = 3;
	public int lastWorldSeen = 1;
	public int lastWorldShortcut = 1;
	public List<TutorialType> displayedTutorials;
	public int cores;
	public List<RunState> completedRuns = new List<RunState>();
	public List<SaveGameModuleUnlock> moduleUnlocks;
	public List<SaveGameCalsatiaPaletteUnlock> calsatiaPaletteUnlocks;
	public List<SaveGameEnemyStats> enemyStats = new List<SaveGameEnemyStats>();
	public OngoingRun suspendedRun;

	/// <summary>
	/// Builds a SaveGame_V4 that shares this object's lists instead of copying them. Fields V3
	/// lacks, such as musicUnlocks, unlockedAchievements and encounteredHazards, keep the empty
	/// containers from the V4 constructor.
	/// </summary>
	public ISaveGame EnsureIntegrity(ref bool wasChanged)
	{
		var newSave = new SaveGame_V4();

		newSave.completedRuns = completedRuns;
		newSave.cores = cores;
		// This may assign null from an old file; the final EnsureIntegrity call replaces that null
		// with an empty list.
		newSave.displayedTutorials = displayedTutorials;
		newSave.calsatiaPaletteUnlocks = calsatiaPaletteUnlocks;
		if (newSave.calsatiaPaletteUnlocks != null)
		{
			for (int i = 0; i < newSave.calsatiaPaletteUnlocks.Count; ++i)
			{
				// Each stored palette count is lowered by one, so 3 becomes 2; these entry objects
				// are the same ones held by the V3 list.
				newSave.calsatiaPaletteUnlocks[i].palettes--;
			}
		}
		newSave.enemyStats = enemyStats;
		newSave.lastWorldSeen = lastWorldSeen;
		newSave.lastWorldShortcut = lastWorldShortcut;
		newSave.moduleUnlocks = moduleUnlocks;
		newSave.suspendedRun = suspendedRun;
		// Always true, so the caller writes the converted save back in the new format.
		wasChanged = true;

		// The chained call returns the V4 object itself after its own repairs.
		return newSave.EnsureIntegrity(ref wasChanged);
	}
}

// This is the only valid save game right now
[Serializable]
public class SaveGame_V4 : SaveGame
{
}
