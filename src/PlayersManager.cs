/*
 * Creates, tracks and removes the player objects for occupied player slots, keeping a list and a
 * slot map in step with the slot-indexed PlayerState data in GameState. At initialization it
 * preloads player prefabs into the pool, indexes them by pilot and calsatia type, and registers
 * Spawn with the spawn manager. Each frame it reads the shared inputs to open the pause menu, join
 * new players on Start, or handle the continue countdown. Removal runs through RemovePlayer, whose
 * reason decides whether the slot's game state and owned items go too. Pilot ejection and mecha
 * riding reuse the same replace path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayersManager : BaseManager {
	[Tooltip("Player prefab for the player select.")]
	public BasePlayer playerSelectPrefab;
	[Tooltip("Player prefabs that this manager can generate.")]
	public BasePlayer[] playerPrefabs;
	[Tooltip("Distance between player spawn positions.")]
	public float playerSpawnXDistance;
	[Tooltip("Capsule that delivers players and mecha reissues.")] 
	public PoolObject capsulePrefab;
	[Tooltip("Mecha to be reissued after being destroyed.")]
	public MechaReissue reissuePrefab;
	[Tooltip("Automatically convert pilot players into mecha players.")]
	public bool autoReissueMechas;
	
	private GameState _gameState;
	private PoolManager _pool;
	private DebugManager _debugManager;
	private BaseSceneManager _sceneManager;
	private PauseManager _pauseManager;
	private DeathManager _deathManager;
	private HapticsManager _hapticsManager;
	private PlayerInputManager _inputManager;
	private FluidManager _fluidManager;

	/// <summary>
	/// These prefab lookups by type are filled once in Initialize; GetPlayerPrefab falls back to
	/// the Unknown entries when a specific type is missing.
	/// </summary>
	private MyDictionary<CalsatiaType, BasePlayer> _calsatiaPlayerMap = new MyDictionary<CalsatiaType, BasePlayer>();
	private MyDictionary<PilotType, BasePlayer> _pilotPlayerMap = new MyDictionary<PilotType, BasePlayer>();
	/// <summary>
	/// The list and the slot map hold the same live players, and CreatePlayer and RemovePlayer
	/// update both together.
	/// </summary>
	private List<BasePlayer> _playerList = new List<BasePlayer>();
	private MyDictionary<int, BasePlayer> _playerMap = new MyDictionary<int,BasePlayer>();
	/// <summary>
	/// Items tied to a player slot are told when the player dies, and are dropped only when the
	/// player is removed as Destroyed.
	/// </summary>
	private MyDictionary<int, List<PlayerOwnedItem>> _playerOwnedItems = new MyDictionary<int, List<PlayerOwnedItem>>();
	
	private bool _pauseEnabled;
	private bool _playersInvulnerable;
	
	private static readonly Vector2 EjectVelocity = new Vector2(0, 10);

	
	protected override void Initialize() {
		base.Initialize();
		
		_gameState = Managers.GameState;
		_pool = Managers.Pool;
		_debugManager = Managers.Debug;
		_sceneManager = Managers.Scene;
		_inputManager = Managers.Input;
		_hapticsManager = Managers.Haptics;
		_fluidManager = Managers.Fluid;
		_pauseManager = Managers.GetManager<PauseManager>(false);
		_deathManager = Managers.GetManager<DeathManager>(false);

		_playerList.Clear();
		_playerMap.Clear();
		_playerOwnedItems.Clear();

		_pauseEnabled = _sceneManager.GetScene().enablePause;

		for (int i = 0; i < playerPrefabs.Length; i++) {
			playerPrefabs[i].EnsurePreloaded(_pool);
		}
		playerSelectPrefab.EnsurePreloaded(_pool);
		if (capsulePrefab != null) {
			capsulePrefab.EnsurePreloaded(_pool, GameConstants.SmallPreloadAmount);
		}
		if (reissuePrefab != null) {
			reissuePrefab.EnsurePreloaded(_pool, GameConstants.SmallPreloadAmount);
		}
		
		// A prefab reporting IsPilot is keyed by pilot type; every other prefab is keyed by
		// calsatia type.
		for (int i = 0; i < playerPrefabs.Length; i++) {
			if (playerPrefabs[i].IsPilot()) {
				_pilotPlayerMap.Add(playerPrefabs[i].GetPilotType(), playerPrefabs[i]);
			} else {
				_calsatiaPlayerMap.Add(playerPrefabs[i].GetPrefabCalsatiaType(), playerPrefabs[i]);
			}
		}
		
		_gameState.RemoveDeadPlayers();
		
		// Spawn is not called here; it is handed to the spawn manager under the Player order.
		Managers.Spawn.RegisterSpawner(SpawnOrderEnum.Player, Spawn);
	}

	public virtual void Spawn() {
		
		_debugManager.OverridePlayers();
		
		// Spawn pre-existing players from level continue.
		foreach (PlayerState player in _gameState.PlayerStates) {
			// A pilot carried over from a continue is turned back into a mecha before its object
			// is created, so it spawns from a calsatia prefab.
			if (autoReissueMechas && player.isPilot) {
				RideMecha(player);
			}
			CreatePlayer(player.playerSlot, SpawnCauseEnum.Player_PreExisting, player.startingForm);
		}
	}

	private void Update() {
		AllInputs playerInputs = _inputManager.GetAllInputs();
		
		// Stop checking other methods while starting is pending / poll disabled
		if (_sceneManager.GetPlayState().Equals(PlayStateEnum.Continue)) {
			if (CheckContinueStartPressed(playerInputs)) {
				return;
			}
			CheckContinueCountdownFastForward(playerInputs);
		} else if (!CheckPauseMenuOpen(playerInputs)) {
			CheckNewPlayerStartPressed(playerInputs);
		}
	}

	private bool CheckPauseMenuOpen(BaseInput allInputs) {

		bool pauseMenuOpen = false;

		if (_pauseEnabled) {
			// Peeking leaves the press queued, so the join check can still see it if the menu does
			// not open.
			ButtonPress button = allInputs.PeekButton(InputActionEnum.Menu);
			if (button != null) {
				PlayerState player = _gameState.GetPlayerStateByInputMethod(button.method);
				// Only a method bound to a player with a known calsatia can pause; any other Menu
				// press is left for CheckNewPlayerStartPressed.
				if (player != null && player.calsatiaType != CalsatiaType.Unknown) {
					pauseMenuOpen = _pauseManager.OpenPauseMenu(player.playerSlot);
					if (pauseMenuOpen) {
						// Clearing the queue discards the Menu press so the later checks do not
						// see it again.
						allInputs.ClearQueue();
					}
				}
			}
		}

		return pauseMenuOpen;
	}

	private bool CheckNewPlayerStartPressed(BaseInput allInputs) {
		bool startedNewPlayer = false;
		if (_sceneManager.GetPlayState().AllowsMenuMovement()) {
			ButtonPress startPress = allInputs.PeekButton(InputActionEnum.Start);
			if (startPress == null) {
				// Check for open input menu.
				startPress = allInputs.PeekButton(InputActionEnum.Menu);
			}
			if (startPress != null) {
				// Only a method with no PlayerState can join; presses from bound methods are left
				// in the queue.
				bool isActiveMethod = _gameState.GetPlayerStateByInputMethod(startPress.method) != null;
				if (!isActiveMethod) {
					_hapticsManager.OnMenuCommand(CommandResultEnum.Ok, startPress.method);
					allInputs.ClearQueue();
			
					OnNewPlayerStartPressed(startPress.method);
					startedNewPlayer = true;
				}
			}
		}
		return startedNewPlayer;
	}
	
	private void OnNewPlayerStartPressed(InputMethodEnum inputMethod) {
		if (CanStartNewPlayer()) {
			StartPlayer(inputMethod);
		} else {
			// When no slot is free or the scene forbids joining, the press opens the new input
			// menu instead of starting a player.
			_pauseManager.OpenNewInputMenu();
		}
	}

	private bool CanStartNewPlayer() {
		// GetLowestFreePlayerSlot is negative when every slot is taken. The debug flag bypasses
		// only the scene check, not the slot check.
		return _gameState.GetLowestFreePlayerSlot() >= 0 && (_debugManager.GetFlag(DebugFlagEnum.AllowPlayerStartAnywhere) || _sceneManager.AllowNewPlayerStart());
	}

	private bool CheckContinueStartPressed(BaseInput allInputs) {
		bool startedPlayer = false;
		if (_sceneManager.GetPlayState() == PlayStateEnum.Continue && allInputs.PeekButton(InputActionEnum.Start) is {} press) {
			// Abort continue by pressing Start.
			PlayerState player = _gameState.GetPlayerStateByInputMethod(press.method);
			// A Start from a method that already has a player does nothing here and stays queued.
			if (player == null) {
				_hapticsManager.OnMenuCommand(CommandResultEnum.Ok, press.method);
				allInputs.ClearQueue();
				StartPlayer(press.method);
				startedPlayer = true;
			}
		}
		return startedPlayer;
	}
	
	private bool CheckContinueCountdownFastForward(BaseInput allInputs) {
		bool usedInput = false;
		// The || short-circuits, so at most one of Accept or Cancel is dequeued per frame.
		if (allInputs.DequeueButton(InputActionEnum.Accept, true) != null
            || allInputs.DequeueButton(InputActionEnum.Cancel, true) != null) {
            _deathManager.AdvanceContinueCountdown();
            usedInput = true;
		}
		
		return usedInput;
	}

	public virtual BasePlayer CreatePlayer(int slot, SpawnCauseEnum origin, int activeFormIndex = 0) {
		PlayerState player = _gameState.GetPlayerState(slot);
		// Debug module overrides are applied to the state before the creating event, so listeners
		// see the overridden modules.
		if (player.calsatiaModules != null) {
			_debugManager.OverrideModules(player.calsatiaModules);
		}
		
		Managers.Event.OnCreatingPlayer(player, origin);

		InputMethodEnum input = player.inputMethod;
		// This discards input queued on the player's method, so presses made before the player
		// existed do not carry over.
		_inputManager.GetInput(input).ClearQueue();

		BasePlayer prefab = GetPlayerPrefab(origin, player);
		BasePlayer instance = prefab.InstantiateActive<BasePlayer>();

		// A leftover player on the slot is removed as Reinitialization before the new instance is
		// registered. That reason keeps the slot's GameState entry and its owned items.
		if (_playerMap.ContainsKey(slot)) {
			Log.Err("Unexpectedly existing player on slot " + slot + "; will replace it.");
			RemovePlayer(slot, RemoveReasonEnum.Reinitialization);
		}
		_playerList.Add(instance);
		_playerMap.Add(slot, instance);
		
		// Spawn is called after the instance is in the list and the map, so lookups by slot
		// already find it during spawning.
		instance.Spawn(slot, origin, activeFormIndex);
		
		Managers.Event.OnPlayerCreated(instance, origin);

		return instance;
	}

	public BasePlayer ReplacePlayer(int slot, SpawnCauseEnum origin, int activeFormIndex = 0) {
		if (!_playerMap.ContainsKey(slot)) {
			Log.Err("No player on slot " + slot + ". Can't replace player, will simply create it.");
		} else {
			// RemovePlayer indexes _playerMap directly, so it only runs when the slot holds a
			// player.
			RemovePlayer(slot, RemoveReasonEnum.Reinitialization);
		}
		return CreatePlayer(slot, origin, activeFormIndex);
	}

	public void StartPlayer(InputMethodEnum inputMethod) {
		// For example, with slots 0 and 1 taken and slot 2 free, the new player goes to slot 2 and
		// is built from playerSelectPrefab, since GetPlayerPrefab maps Player_StartPressed to it.
		int slot = _gameState.GetLowestFreePlayerSlot();
		if (slot < 0) {
			Log.Err("Could not start new player; no free player slots.");
			return;
		}
		_gameState.StartPlayer(inputMethod, slot);
		CreatePlayer(slot, SpawnCauseEnum.Player_StartPressed);
	}

	public List<BasePlayer> GetPlayers() {
		EnsureInitialized();
		return _playerList;
	}

	public BasePlayer GetPlayer(int playerSlot, bool logErrorIfMissing = true) {
		// A missing slot returns null, and the error log can be turned off for callers that only
		// probe.
		if (!_playerMap.TryGetValue(playerSlot, out BasePlayer tryGet) && logErrorIfMissing) {
			Log.Err("No player in slot " + playerSlot + ".");
		}
		return tryGet;
	}

	public ICollection<int> GetPlayerSlots() {
		return _playerMap.Keys;
	}

	public void RemovePlayerOwnedItems(int slot) {
		if (_playerOwnedItems.ContainsKey(slot)) {
			// The loop runs from the end, so if OnPlayerDead unregisters its own item, the entries
			// not yet visited keep their indices.
			for (int i = _playerOwnedItems[slot].Count-1; i >= 0; i--) {
				_playerOwnedItems[slot][i].OnPlayerDead();
			}
			_playerOwnedItems.Remove(slot);
		}
	}

    public void PlayerDead(BasePlayer player, float postDeathDelay) {
	    StartCoroutine(PlayerDeadCoroutine(player, postDeathDelay));
    }

    private IEnumerator PlayerDeadCoroutine(BasePlayer player, float postDeathDelay) {
	    // WaitForSeconds uses scaled time, so the delay stretches or stops with Time.timeScale.
	    yield return new WaitForSeconds(postDeathDelay);
	    
	    // Removal as Destroyed also drops the slot from GameState along with its owned items. The
	    // state object is still reachable through player, which is where deliverViaCapsule gets
	    // set.
	    RemovePlayer(player.GetState().playerSlot, RemoveReasonEnum.Destroyed);
		player.GetState().deliverViaCapsule = true;

	    // The all-players-dead handling runs only while Playing, so a death that empties the game
	    // in another play state does not trigger it.
	    if (!(_gameState.GetPlayerCount() > 0) && _sceneManager.GetPlayState() == PlayStateEnum.Playing) {
		    _deathManager.AllPlayersDead();
	    }
    }

	protected virtual void RemovePlayer(int slot, RemoveReasonEnum reason) {
		// The slot must hold a player, since the map is indexed directly.
		BasePlayer player = _playerMap[slot];
		
		// The removing event fires before the player is torn down, and the removed event fires
		// after, when only the slot is left to report.
		Managers.Event.OnRemovingPlayer(player, reason);
		
		player.Remove(reason);
		_playerMap.Remove(slot);
		_playerList.Remove(player);
		// Reinitialization keeps the GameState entry and the owned items, so a replacement on the
		// same slot continues with the same state.
		if (reason == RemoveReasonEnum.Destroyed) {
			RemovePlayerOwnedItems(slot);
			_gameState.RemovePlayer(slot);
		}
		
		Managers.Event.OnPlayerRemoved(slot, reason);
	}

	public void RideMecha(PlayerState playerState) {
		// Only the state changes here. The player object is swapped by RideMechaAction or, at
		// level start, by Spawn creating it from this state.
		playerState.isPilot = false;
		playerState.Initialize(SpawnCauseEnum.Player_RideCalsatia);
	}

	public PlayerEntity RideMechaAction(PlayerState playerState, Vector3 position, int activeFormIndex = 0) {
		RideMecha(playerState);
		int slot = playerState.playerSlot;
		ReplacePlayer(slot, SpawnCauseEnum.Player_RideCalsatia, activeFormIndex);
		// GetPlayerEntity casts the slot's player to ActionPlayer, so the replacement created here
		// must be one.
		PlayerEntity player = GetPlayerEntity(slot);
		player.SetPosition(position);
		return player;
	}
	
	public PlayerEntity GetPlayerEntity(int slot) {
		return ((ActionPlayer)_playerMap[slot]).GetEntity();
	}

	public void ForEachPlayer(Action<BasePlayer> action, bool includePlayerSelect = false) {
		for (int i = 0; i < _playerList.Count; i++) {
			if (_playerList[i].GetState().IsActive(includePlayerSelect)) {
				action(_playerList[i]);
			}
		}
	}

	public void RegisterPlayerOwnedItem(int playerSlot, PlayerOwnedItem item) {
		if (!_playerOwnedItems.ContainsKey(playerSlot)) {
			_playerOwnedItems[playerSlot] = new List<PlayerOwnedItem>();
		}
		_playerOwnedItems[playerSlot].Add(item);
	}
	
	public void UnregisterPlayerOwnedItem(int playerSlot, PlayerOwnedItem item) {
		if (!_playerOwnedItems.ContainsKey(playerSlot)) {
			_playerOwnedItems[playerSlot] = new List<PlayerOwnedItem>();
		}
		_playerOwnedItems[playerSlot].Remove(item);
	}
	
	public PoolObject SpawnCapsule() {
		return _pool.PopFromPool<PoolObject>(capsulePrefab);
	}
	
    public bool OverlapsPlayer(Vector2 point, float radius) {
    	bool overlapping = false;
	    List<BasePlayer> players = GetPlayers();
	    for (int i = 0; i < players.Count && !overlapping; i++) {
		    if (players[i].OverlapsPoint(point, radius)) {
			    overlapping = true;
		    }
	    }
	    return overlapping;
    }

    public BasePlayer GetClosestPlayer(Vector2 point, out Vector2 minDistance) {
	    BasePlayer closest = null;
	    minDistance = Vector2.zero;
	    List<BasePlayer> players = GetPlayers();
	    for (int i = 0; i < players.Count; i++) {
		    // Only ActionPlayer instances are considered. minDistance receives the offset from
		    // point to that player's center, not a length, and stays zero when none is found.
		    if (players[i] is ActionPlayer) {
			    Vector2 distance = players[i].GetCenter() - point;
			    // Comparing squared lengths avoids a square root, and the strict comparison keeps
			    // the earlier player on ties.
			    if (closest == null || distance.sqrMagnitude < minDistance.sqrMagnitude) {
				    closest = players[i];
				    minDistance = distance;
			    }
		    }
	    }
	    return closest;
    }

    public PlayerEntity EjectPilot(PlayerEntity calsatia, SpawnCauseEnum origin) {
	    PlayerState state = calsatia.GetPlayerState();
	    int slot = state.playerSlot;
	    state.isPilot = true;
	    // The state is switched to pilot and reinitialized before ReplacePlayer, so
	    // GetPlayerPrefab picks a pilot prefab for the new object.
	    state.Initialize(origin);

	    Vector2 position = calsatia.GetCenter();
	    PilotPlayerEntity pilot = (PilotPlayerEntity)((ActionPlayer)ReplacePlayer(slot, origin)).GetEntity();
	    if (_fluidManager.IsSubmersionLethal()) {
		    // This keeps the pilot clear of lethal fluid. With a fluid level of 2 and a
		    // half-height of 0.5, a center y of 1 is raised to 2.5, while a y of 3 stays as it is.
		    position.y = Mathf.Max(position.y, _fluidManager.GetFluidLevel() + pilot.GetActiveForm().GetBounds().extents.y);
	    }
	    pilot.SetPosition(position);
	    pilot.SetVelocity(EjectVelocity);
	    
	    // The stage end check runs after the swap, when the slot already holds the pilot.
	    Managers.Victory.CheckStageEnded();
	    
	    return pilot;
    }
    
    /// <summary>
    /// The map variant does the same state switch and replace, but the pilot only takes the old
    /// position, with no velocity or fluid check.
    /// </summary>
    public MapPlayer EjectPilot(MapPlayer calsatia) {
    	PlayerState state = calsatia.GetState();
    	int slot = state.playerSlot;
    	state.isPilot = true;
    	state.Initialize(SpawnCauseEnum.Player_EjectPilot);
    	MapPlayer pilot = (MapPlayer) ReplacePlayer(slot, SpawnCauseEnum.Player_EjectPilot);
    	pilot.SetPosition(calsatia.GetPosition());
    	return pilot;
    }
    
	protected virtual BasePlayer GetPlayerPrefab(SpawnCauseEnum origin, PlayerState state) {
		BasePlayer prefab = null;
		// The fallback chain is pilot type, Unknown pilot, calsatia type, then Unknown calsatia. A
		// non-pilot starts at the calsatia lookup, and null is returned if every lookup fails.
		if (origin == SpawnCauseEnum.Player_StartPressed) {
			prefab = playerSelectPrefab;
		} else {
			bool success = false;
			if (state.isPilot) {
				success = _pilotPlayerMap.TryGetValue(state.pilotType, out prefab);
				if (!success) {
					success = _pilotPlayerMap.TryGetValue(PilotType.Unknown, out prefab);
				}
			} 
			if (!success) {
				success = _calsatiaPlayerMap.TryGetValue(state.calsatiaType, out prefab);
				if (!success) {
					success = _calsatiaPlayerMap.TryGetValue(CalsatiaType.Unknown, out prefab);
				}
			}
		}
		return prefab;
	}

	public void InstantKillAllPlayers() {
		List<BasePlayer> players = GetPlayers();
		// Iterating backwards means that if a kill removes a player from the list, the players
		// still to visit keep their indices.
		for (int i = players.Count-1; i >= 0; i--) {
			if (players[i] != null) {
				players[i].InstantKill();
			}
		}
	}
	
	public void RevivePlayer(int deadPlayerSlot) {
		// The state is revived and reinitialized before CreatePlayer reads it by slot.
		_gameState.RevivePlayer(deadPlayerSlot).Initialize(SpawnCauseEnum.Player_ShopRevive);
		CreatePlayer(deadPlayerSlot, SpawnCauseEnum.Player_ShopRevive);
	}
	
	public List<int> GetUsedPalettes(CalsatiaType calsatia, int excludePlayerSlot) {
		List<int> usedPalettes = new List<int>();
		List<BasePlayer> players = GetPlayers();
		for (int i = 0; i < players.Count; i++) {
			if (players[i].GetState().playerSlot != excludePlayerSlot) {
				players[i].GetUsedPalettes(calsatia, usedPalettes);
			}
		}
		return usedPalettes;
	}
	
	public void RecordPlayerStart(PlayerState playerState) {
		_gameState.CharacterUsageStats.Add(new RunState.CharacterUsage(playerState.playerSlot, playerState.calsatiaType, playerState.paletteIndex));
		// The stored maximum only ever grows, for example from 2 to 3 when a third player starts,
		// and never goes back down.
		_gameState.MaxSimultaneousPlayers = Mathf.Max(_gameState.MaxSimultaneousPlayers, _gameState.GetPlayerCount(false));
	}

	public bool ArePlayersInvulnerable() {
		return _playersInvulnerable;
	}

	public void SetPlayersInvulnerable(bool invulnerable) {
		_playersInvulnerable = invulnerable;
	}

	public void SwapInputMethods(InputMethodEnum method1, InputMethodEnum method2) {
		for (int i = 0; i < _playerList.Count; i++) {
			BasePlayer player = _playerList[i]; 
			// The else-if prevents a player just moved from method1 to method2 from being swapped
			// straight back.
			if (player.GetInputMethod() == method1) {
				player.SetInputMethod(method2);
			} else if (player.GetInputMethod() == method2) {
				player.SetInputMethod(method1);
			}
		}
	}
}
