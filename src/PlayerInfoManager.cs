/*
 * Looks up the static per-type data for calsatias and pilots and resolves a player's current info
 * and palette materials from its PlayerState. Initialize builds two type-keyed maps from the
 * inspector arrays. Lookups then choose the pilot or the calsatia entry by the state's isPilot
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfoManager : BaseManager {
	private MyDictionary<CalsatiaType, CalsatiaInfo> _calsatiaMap = new MyDictionary<CalsatiaType, CalsatiaInfo>();
	private MyDictionary<PilotType, PilotInfo> _pilotMap = new MyDictionary<PilotType, PilotInfo>();

	public CalsatiaInfo[] calsatiaInfos;
	public PilotInfo[] pilotInfos;

	private GameState _state;
	private SaveManager _saveManager;

	protected override void Initialize() {
		base.Initialize();

		_state = Managers.GameState;
		_saveManager = Managers.Save;
		
		// Each array entry is keyed by its own type field, and lookups afterwards go through the
		// maps, not the arrays.
		for (int i = 0; i < calsatiaInfos.Length; i++) {
			_calsatiaMap.Add(calsatiaInfos[i].type, calsatiaInfos[i]);
		}
		
		for (int i = 0; i < pilotInfos.Length; i++) {
			_pilotMap.Add(pilotInfos[i].type, pilotInfos[i]);
		}
	}
	
	public ICollection<CalsatiaInfo> GetCalsatiasInfo() {
		EnsureInitialized();
		return _calsatiaMap.Values;
	}

	public CalsatiaInfo GetCalsatiaInfo(CalsatiaType calsatiaType) {
		EnsureInitialized();
		// An unknown type yields null rather than an error; GetPalettes is the caller that logs
		// it.
		if (!_calsatiaMap.TryGetValue(calsatiaType, out CalsatiaInfo info)) {
			info = null;
		}
		return info;
	}

	public PilotInfo GetPilotInfo(PilotType pilotType) {
		EnsureInitialized();
		if (!_pilotMap.TryGetValue(pilotType, out PilotInfo info)) {
			info = null;
		}
		return info;
	}
  
	public PlayerInfo GetPlayerInfo(PlayerState playerState) {
		return GetPlayerInfo(playerState, playerState.isPilot);
	}

    private PlayerInfo GetPlayerInfo(PlayerState playerState, bool usePilotInfo) {
	    // The cast gives the conditional operator a common PlayerInfo type for both branches.
	    return usePilotInfo ? (PlayerInfo)GetPilotInfo(playerState.pilotType) : GetCalsatiaInfo(playerState.calsatiaType);
    }

    public Material[] GetPalettes(PlayerState playerState, bool usePilotPalettes) {
	    Material[] palettes = null;
	    PlayerInfo info = GetPlayerInfo(playerState, usePilotPalettes);
	    if (info == null) {
		    // The message names the pilot type or the calsatia type, depending on which lookup
		    // failed.
		    Log.Err("Could not find player info for " + (usePilotPalettes ? playerState.pilotType.ToString() : playerState.calsatiaType.ToString()));
	    } else {
		    palettes = info.palettes;
	    }
	    return palettes;
    }
}
