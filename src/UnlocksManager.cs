using System.Collections.Generic;
using System;
using UnityEngine;

public class UnlocksManager : BaseManager
{
	#region Member Variables

	/// <summary>
	/// Sorts by integer subtraction, which assumes the unlock costs are small enough not to
	/// overflow.
	/// </summary>
	ModuleUnlockCostComparer _moduleUnlockCostComparer = new ModuleUnlockCostComparer();

	// Cached managers
	private SaveManager _saveManager;
	private ModuleManager _moduleManager;
	private PlayerInfoManager _playerInfoManager;

	// Costs of palettes unlocks by # already unlocked (0, 1, 2, 3, 4+)
	private static readonly int[] PaletteUnlockCosts = new int[]{10, 25, 50, 100};

	#endregion

	#region BaseManager

	protected override void Initialize()
	{
		base.Initialize();
		_saveManager = Managers.Save;
		_moduleManager = Managers.Module;
		_playerInfoManager = Managers.PlayerInfo;
	}

	#endregion

	#region Public Functions

	// Returns a list of modules the player can unlock right now sorted by credit cost
	public List<ModuleEnum> GetModuleUnlocks()
	{
		List<ModuleEnum> unlockables = new List<ModuleEnum>();

		foreach (ModuleEnum module in Enum.GetValues(typeof(ModuleEnum)))
		{
			if (!module.IsEmpty() && (_moduleManager.GetModuleUnlockState(module) == UnlockStateEnum.Locked))
			{
				unlockables.Add(module);
			}
		}

		unlockables.Sort(_moduleUnlockCostComparer);

		return unlockables;
	}

	// Returns the next palette that the player can unlock, what calsatia it is for,
	// how many credits it costs, and true if a palette is available or false if not
	public bool GetNextUnlockPalette(out CalsatiaType calsatia, out int paletteNumber, out int unlockCost)
	{
		// Initialize out parameters
		calsatia = CalsatiaType.Unknown;
		// Starts at MaxValue so the first calsatia with a locked palette is always taken. After
		// that, the calsatia with the fewest available palettes wins, and ties go to the earlier
		// one.
		paletteNumber = int.MaxValue;
		unlockCost = int.MaxValue;

		// Find the next palette to be unlocked
		foreach (CalsatiaInfo calsatiaInfo in Managers.PlayerInfo.GetCalsatiasInfo())
		{
			int unlockedPalettes = GetAvailablePaletteCount(calsatiaInfo.type);
			if ((unlockedPalettes < calsatiaInfo.palettes.Length) && (unlockedPalettes < paletteNumber))
			{
				paletteNumber = unlockedPalettes;
				calsatia = calsatiaInfo.type;
				// Free palettes are not charged. With 2 free and 3 available, the index is 1 and
				// the cost is 25.
				int paletteUnlockCostIndex = paletteNumber - calsatiaInfo.freePalettes;
				if (paletteUnlockCostIndex >= PaletteUnlockCosts.Length)
				{
					paletteUnlockCostIndex = PaletteUnlockCosts.Length - 1;
				}
				unlockCost = PaletteUnlockCosts[paletteUnlockCostIndex];
			}
		}

		return (calsatia != CalsatiaType.Unknown);
	}

	// Returns true if the player can unlock more upgrades than they have
	public bool CanUnlockAnything()
	{
		return !_moduleManager.AllModulesUnlocked() || CanUnlockShortcuts() || CanUnlockAnyPalettes();
	}

	// Returns true if the player can unlock shortcuts this session
	private bool CanUnlockShortcuts()
	{
		// Shortcut worlds run up to 6, and unlocking stops once that one is reached.
		return _saveManager.GetLastWorldShortcut() < GameConstants.LastWorldTier;
	}

	// Returns true if the player can unlock palettes for any calsatia this session
	private bool CanUnlockAnyPalettes()
	{
		bool canUnlockAnyPalettes = false;
		foreach (CalsatiaInfo calsatiaInfo in Managers.PlayerInfo.GetCalsatiasInfo())
		{
			if (GetAvailablePaletteCount(calsatiaInfo.type) < calsatiaInfo.palettes.Length)
			{
				canUnlockAnyPalettes = true;
			}
		}
		return canUnlockAnyPalettes;
	}

	public int GetAvailablePaletteCount(PlayerState playerState, bool usePilotPalettes)
	{
		if (usePilotPalettes)
		{
			// A pilot's palettes are all counted as available and are never locked.
			return _playerInfoManager.GetPilotInfo(playerState.pilotType).palettes.Length;
		}
		return GetAvailablePaletteCount(playerState.calsatiaType);
	}

	// Returns the number of available palettes, including free ones, for a given calsatia
	public int GetAvailablePaletteCount(CalsatiaType calsatia)
	{
		return _playerInfoManager.GetCalsatiaInfo(calsatia).freePalettes + _saveManager.GetUnlockedPalettes(calsatia);
	}

	// Unlock the specified palette for specified calsatia
	public void UnlockPalette(CalsatiaType calsatia, int palette)
	{
		int unlockedPaletteCount = GetAvailablePaletteCount(calsatia);
		// Palettes unlock strictly in order. Only the index equal to the current available count
		// can be unlocked.
		if (palette == unlockedPaletteCount)
		{
			_saveManager.UnlockNextPalette(calsatia);
		}
		else
		{
			Log.Err(String.Format("Could not unlock palette {0} for Calsatia {1}; next palette to be unlocked is {2}.",
				palette, calsatia, unlockedPaletteCount));
		}
	}

	// Returns true if all red palettes have been unlocked
	public bool AreAllRedPalettesUnlocked()
	{
		bool allRedPalettesUnlocked = true;

		foreach (CalsatiaInfo calsatiaInfo in _playerInfoManager.GetCalsatiasInfo())
		{
			// The red palette counts as unlocked once its index is below the available count.
			if (calsatiaInfo.redPaletteIndex > ( GetAvailablePaletteCount(calsatiaInfo.type) - 1 ))
			{
				allRedPalettesUnlocked = false;
			}
		}
		return allRedPalettesUnlocked;
	}

	// Returns true if all palettes have been unlocked
	public bool AreAllPalettesUnlocked()
	{
		bool allPalettesUnlocked = true;

		foreach (CalsatiaInfo calsatiaInfo in _playerInfoManager.GetCalsatiasInfo())
		{
			if (GetAvailablePaletteCount(calsatiaInfo.type) < calsatiaInfo.palettes.Length)
			{
				allPalettesUnlocked = false;
			}
		}
		return allPalettesUnlocked;
	}

	#endregion

	#region Member Classes

	/// <summary>
	/// Comparer that orders module enums by their unlock cost in ascending order
	/// </summary>
	private class ModuleUnlockCostComparer : IComparer<ModuleEnum>
	{
		public int Compare(ModuleEnum a, ModuleEnum b)
		{
			return a.GetUnlockCost() - b.GetUnlockCost();
		}
	}

	#endregion
}
