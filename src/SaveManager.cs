/*
 * Owns the one in-memory SaveGame and the file system that stores it, and exposes progress data to
 * the rest of the game. Initialize creates both fields, so it must run before any other member.
 * Most setters change the save and call WriteSaveGame immediately. Kill statistics, the debug
 * setters and ResetTutorials change memory only and are persisted by the next write. Suspend and
 * restore move the current run between GameState and the save's suspendedRun slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveManager : BasePersistentManager
{
	private IFileSystem _fileSystem;
	private SaveGame _saveGame;

	protected override void Initialize()
	{
		base.Initialize();

		_fileSystem = SaveGameUtils.CreateFileSystem();
		bool shouldWrite = false;
		_saveGame = SaveGameUtils.LoadAndVerifySave(_fileSystem, ref shouldWrite);
		// Only a new or converted save is written back, so an ordinary load leaves the file as it
		// is.
		if (shouldWrite)
		{
			WriteSaveGame();
		}
	}

	public void WriteSaveGame()
	{
		_fileSystem.WriteSave(_saveGame);
	}

	public void DeleteSaveGame()
	{
		// Replaces the save rather than clearing it, so collections handed out earlier through
		// RunHistory or Achievements still belong to the old object.
		_saveGame = SaveGameUtils.CreateSaveGame();
		WriteSaveGame();
	}
	
	public int Cores
	{
		get
		{
			return _saveGame.cores;
		}
		set
		{
			// Negative values are stored as 0, so setting -5 leaves 0; this setter does not write
			// to disk.
			_saveGame.cores = Mathf.Max(0, value);
		}
	}
	
	/// <summary>
	/// Returns the live list, so callers that change it change the save itself.
	/// </summary>
	public List<RunState> RunHistory
	{
		get
		{
			return _saveGame.completedRuns;
		}
	}
	
	public HashSet<AchievementEnum> Achievements
	{
		get
		{
			return _saveGame.unlockedAchievements;
		}
	}
	
	public void SetTutorialDisplayed(TutorialType tutorialType)
	{
		_saveGame.SetTutorialDisplayed(tutorialType, true);
		WriteSaveGame();
	}

	public bool IsWorldSeen(int world)
	{
		// With lastWorldSeen at 3, worlds 1 through 3 count as seen.
		return world <= _saveGame.lastWorldSeen;
	}

	public void SetWorldSeenDebug(int world)
	{
		_saveGame.lastWorldSeen = world;
	}

	public bool HasShortcut(int world)
	{
		return world <= _saveGame.lastWorldShortcut;
	}
	
	public int GetLastWorldShortcut()
	{
		return _saveGame.lastWorldShortcut;
	}

	public void UnlockShortcut(int world)
	{
		// Overwrites the value rather than raising it, so unlocking a lower world lowers the
		// stored shortcut.
		_saveGame.lastWorldShortcut = world;
		WriteSaveGame();
	}
	
	public void SetLastShortcutDebug(int world)
	{
		_saveGame.lastWorldShortcut = world;
	}

	public bool WasTutorialDisplayed(TutorialType tutorialType)
	{
		return _saveGame.WasTutorialDisplayed(tutorialType);
	}

	public void ResetTutorials()
	{
		_saveGame.SetAllTutorialsRead(false);
	}

	public void SavePreferences()
	{
		_fileSystem.SavePreferences();
	}
	
	public bool IsSuspendSaveAvailable()
	{
		return _saveGame.suspendedRun != null;
	}
	
	public UnlockStateEnum GetModuleUnlockState(ModuleEnum module)
	{
		return _saveGame.GetModuleUnlockState(module);
	}
	
	public void SetModuleUnlockState(ModuleEnum module, UnlockStateEnum unlockState)
	{
		_saveGame.SetModuleUnlockState(module, unlockState);
		
		WriteSaveGame();
	}
	
	public bool IsMusicUnlocked(MusicType musicType, WorldType worldType)
	{
		return _saveGame.IsMusicUnlocked(musicType, worldType);
	}
	
	public void SetMusicUnlocked(MusicType musicType, WorldType worldType)
	{
		if (_saveGame.SetMusicUnlocked(musicType, worldType))
		{
			WriteSaveGame();
		}
	}

	public bool WasHazardEncountered(HazardEnum hazard)
	{
		return _saveGame.WasHazardEncountered(hazard);
	}
	
	public bool SetHazardEncountered(HazardEnum hazard)
	{
		bool newEntry = _saveGame.SetHazardEncountered(hazard);
		
		if (newEntry)
		{
			WriteSaveGame();
		}
		
		return newEntry;
	}
	
	public int GetUnlockedPalettes(CalsatiaType calsatia)
	{
		return _saveGame.GetUnlockedPalettes(calsatia);
	}
	
	public void UnlockNextPalette(CalsatiaType calsatia)
	{
		_saveGame.UnlockNextPalette(calsatia);
		
		WriteSaveGame();
	}
	
	public void EnemyKilled(EntityEnum enemy, bool elite = false)
	{
		// Unknown enemies are not recorded; KilledByEnemy performs no such check.
		if (enemy != EntityEnum.Unknown)
		{
			_saveGame.EnemyKilled(enemy, elite);
		}
	}
	
	public void KilledByEnemy(EntityEnum enemy, bool elite, bool pilotKilled)
	{
		_saveGame.KilledByEnemy(enemy, elite, pilotKilled);
	}
	
	public SaveGameEnemyStats GetEnemyStats(EntityEnum enemy, bool elite)
	{
		return _saveGame.GetEnemyStats(enemy, elite);
	}

	public void SuspendSave()
	{
		// The current run is stored before GameState receives a fresh, initialized run, and then
		// the save is written with the suspended run inside it.
		_saveGame.suspendedRun = Managers.GameState.CurrentRun;
		Managers.GameState.CurrentRun = new OngoingRun();
		Managers.GameState.CurrentRun.Initialize();
		
		WriteSaveGame();
	}
	
	public void SuspendRestore()
	{
		// Clearing the slot after handing back the run makes IsSuspendSaveAvailable false again.
		Managers.GameState.CurrentRun = _saveGame.suspendedRun;
		_saveGame.suspendedRun = null;
		
		WriteSaveGame();
	}
	
	public void SaveRunHistory(bool succeeded)
	{
		// The current run's RunState is stamped with its end time and outcome, then appended to
		// history as the same object.
		RunState runState = Managers.GameState.CurrentRun.runState;
		runState.dateEnded = DateTime.Now;
		runState.currentState = succeeded ? RunState.RunStateEnum.Succeeded : RunState.RunStateEnum.Failed;
		
		_saveGame.completedRuns.Add(runState);
		WriteSaveGame();
	}
	
	public void ReachedWorld(int worldTierReached)
	{
		// Only forward progress is stored, capped at GameConstants.LastWorldTier, so a tier beyond
		// the last is stored as the last tier.
		if (worldTierReached > _saveGame.lastWorldSeen)
		{
			_saveGame.lastWorldSeen = Mathf.Min(worldTierReached, GameConstants.LastWorldTier);

			WriteSaveGame();
		}
	}
	
	public IFileSystem GetFileSystem()
	{
		EnsureInitialized();
		return _fileSystem;
	}
	
	public void OnApplicationQuit()
	{
		_fileSystem.OnApplicationQuit();
	}
	
	public bool CompletedGameWith(CalsatiaType calsatia)
	{
		bool completed = false;
		
		// Stops at the first run that FinishedWithCalsatia reports for this Calsatia; an empty
		// history returns false.
		for (int i = 0; i < RunHistory.Count && !completed; i++)
		{
			completed = RunHistory[i].FinishedWithCalsatia(calsatia);
		}
		
		return completed;
	}
}
