/*
 * Holds debug values set in the inspector and applies them to normal game flow through Override
 * methods that other managers call with the value they would otherwise use. Each of those methods
 * returns or edits that value only when AreDebugOptionsEnabled allows it. Initialize caches other
 * managers, builds the debug menu and copies the terrain, feature, hazard and flag settings into
 * the shared DebugState once. After that, flags and scene choices are read from DebugState, and
 * the runtime setters change DebugState rather than these fields. The debug actions spawn objects
 * on players, jump to stages, toggle achievements and rebuild scene layers on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugManager : BaseManager {
	/// <summary>
	/// emulateBuild affects only IsEditor here; ShouldEnableSteam reads Application.isEditor
	/// directly and ignores it.
	/// </summary>
	[Header("Master Switches")]
	[Tooltip("Emulate the behaviour of a compiled build as closely as possible, even in the editor. " +
		"It's recommended to start testing in the Main Menu scene when using this option.")]
	[SerializeField] private bool emulateBuild = false;

	[Tooltip("Enable Steam integration while in the editor.")]
	[SerializeField] private bool enableSteamInEditor = false;

	[Tooltip("Enable alterations to normal behaviour defined below, on both editor and debug builds.")]
	[SerializeField] private bool enableDebugOptions = true;
	[Tooltip("Enable the use of debug hotkeys, on both editor and debug builds.")]
	[SerializeField] private bool enableDebugHotkeys = true;


	/// <summary>
	/// InitializeDebugState copies these into DebugState.flags, and GetFlag reads that copy, so
	/// later edits to this array have no effect unless InitializeDebugState runs again.
	/// </summary>
	[Header("Flags")]
	[SerializeField] private DebugFlagEnum[] flags = null;


	/// <summary>
	/// OverrideInitialValues adds this to both WorldTierStarted and WorldTierReached.
	/// </summary>
	[Header("Progress")]
	[Tooltip("Amount to add or substract to the starting world. \n5 = Start on World 6.")]
	[SerializeField] private int worldOffset = 0;
	[Tooltip("Amount to add or substract to the day phase. \n2 = Start on twilight, 3 = start on night.")]
	[SerializeField] private int dayPhaseOffset = 0;
	[Tooltip("Amount to add to the starting scrap.")]
	[SerializeField] private int scrapOffset = 0;
	[Tooltip("Amount to add or substract to the starting credits. \n-2 = Start with no credits (can't start game).")]
	[SerializeField] private int creditsOffset = 0;
	/// <summary>
	/// WorldType.None means no override; ShouldOverrideWorldType checks for it.
	/// </summary>
	[SerializeField] private WorldType worldType = WorldType.None;
	/// <summary>
	/// A value below 1 in either shortcut field leaves the save untouched; see OverrideShortcuts.
	/// </summary>
	[SerializeField] private int lastWorldSeen = 0;
	[SerializeField] private int lastWorldShortcut = 0;


	/// <summary>
	/// OverrideTimeScale multiplies the incoming time scale by this, so 1 leaves speed unchanged.
	/// </summary>
	[Header("Game Speed")]
	[SerializeField] private float gameSpeed = 1;


	[Header("Players")]
	[SerializeField] private PoolObject hotkeySpawnOnPlayer = null;
	/// <summary>
	/// The index in this array is the player slot the entry fills; OverridePlayers uses only
	/// entries at or past the number of existing players.
	/// </summary>
	[ArrayElementTitle("calsatia")]
	[SerializeField] private DebugPreinitializedPlayer[] preinitializedPlayers = null;


	[Tooltip("Determines what input method is assigned to debug players that have it set to 'unknown'.\n" +
		"- If true, copy the previous player's input method, to control all players at once.\n"
		+ "- If false, set an unused input method for each player if possible.")]
	[Header("Foreground")]
	[SerializeField] private FeatureEnum foregroundFeature = FeatureEnum.Undefined;
	[SerializeField] private TerrainEnum foregroundTerrain;


	[Header("Background")]
	[SerializeField] private FeatureEnum backgroundFeature = FeatureEnum.Undefined;
	[SerializeField] private TerrainEnum backgroundTerrain = default;


	/// <summary>
	/// Both delays are returned only when debug options are enabled; otherwise the getters return
	/// zero.
	/// </summary>
	[Header("Spawn")]
	[SerializeField] private float stageIntroDelay;
	[SerializeField] private float calsatiaIntroDelay;


	/// <summary>
	/// When several entries share a mode, the last one wins; see OverrideShouldShowSpaceshipMode.
	/// </summary>
	[Header("Spaceship")]
	[ArrayElementTitle("mode")]
	[SerializeField] private ForceSpaceshipMode[] forceSpaceshipModes = null;


	/// <summary>
	/// Each array is indexed by module slot, and ModuleEnum.None keeps that slot's current module.
	/// The humanoid arrays go to index 0 of the ModulesState array and the beast arrays to index 1.
	/// </summary>
	[Header("Modules")]
	[SerializeField] private ModuleEnum[] humanoidActiveModules = new ModuleEnum[GameConstants.MaxActiveModules];
	[SerializeField] private ModuleEnum[] beastActiveModules = new ModuleEnum[GameConstants.MaxActiveModules];
	[SerializeField] private ModuleEnum[] humanoidPassiveModules = new ModuleEnum[GameConstants.MaxPassiveModules];
	[SerializeField] private ModuleEnum[] beastPassiveModules = new ModuleEnum[GameConstants.MaxPassiveModules];


	/// <summary>
	/// A non-empty list replaces the stage's hazards; an empty list leaves the generated hazards
	/// alone.
	/// </summary>
	[Header("Hazards")]
	[SerializeField] private HazardEnum[] hazards = null;


	/// <summary>
	/// OverrideMapMovementSpeed multiplies map movement by this, so 1 leaves it unchanged.
	/// </summary>
	[Header("Map")]
	[SerializeField] private float mapMovementSpeedFactor = 1;


	[Header("Achievements")]
	[SerializeField] private AchievementEnum[] forceDisplayAchievements = null;


	/// <summary>
	/// Entry i replaces free module choice i unless it is ModuleEnum.None.
	/// </summary>
	[Header("Free Modules")]
	[SerializeField] private ModuleEnum[] overrideFreeModules = new ModuleEnum[GameConstants.FreeModuleChoices];


	[Header("Prefabs")]
	[SerializeField] private DebugText debugTextPrefab = null;
	[SerializeField] private DebugMenu debugMenuPrefab = null;
	/// <summary>
	/// These are used when DebugState's terrain for that layer is TerrainEnum.None and no feature
	/// is forced.
	/// </summary>
	[SerializeField] private SceneComponent emptyForeground = null;
	[SerializeField] private SceneComponent emptyBackground = null;


	/// <summary>
	/// One shared damage value, 100 with explosion range, given to any pooled Explosion that
	/// SpawnObjectOnPlayers creates.
	/// </summary>
	private static readonly ActualDamage DebugExplosionDamage = new ActualDamage(100, AttackRangeType.Explosion);


	/// <summary>
	/// Null unless hotkeys were enabled when Initialize ran; Update checks for it.
	/// </summary>
	private DebugHotkeysHandler _debugHotkeysHandler = null;


	private GameState _gameState = null;
	private DebugState _debugState = null;
	private PlayersManager _playersManager = null;
	private CanvasManager _canvasManager = null;
	private DebugMenu _debugMenu = null;


	/// <summary>
	/// Static, so it outlives any single DebugManager instance: the starting offsets are applied at
	/// most once per run, even if a new manager is created later.
	/// </summary>
	private static bool valuesAlreadyOverriden = false;


	#region Initialize


	/// <summary>
	/// True in the editor unless emulateBuild is set, and false in any build.
	/// </summary>
	public bool IsEditor() {
		return Application.isEditor && !emulateBuild;
	}


	public bool AreDebugOptionsEnabled() {
		return false;
	}


	public bool AreDebugHotkeysEnabled() {
		return false;
	}


	/// <summary>
	/// EnsureDebugStateInitialized needs _debugState and CreateUI needs _canvasManager, so both are
	/// cached before those calls.
	/// </summary>
	protected override void Initialize() {
		base.Initialize();

		_gameState = Managers.GameState;
		_debugState = Managers.DebugState;
		_canvasManager = Managers.Canvas;
		_playersManager = Managers.GetManager<PlayersManager>(false);
		_debugMenu = _canvasManager.CreateUI<DebugMenu>(UILayerEnum.Menu, debugMenuPrefab, false, true);

		if (AreDebugHotkeysEnabled()) {
			_debugHotkeysHandler = new DebugHotkeysHandler();
		}

		EnsureDebugStateInitialized();

		Managers.Event.onStageStart += OnStageStart;
	}

	/// <summary>
	/// DebugState keeps initializedFromDebugManager, so the inspector values seed it only the first
	/// time. Later calls leave changes made through the setters in place.
	/// </summary>
	public void EnsureDebugStateInitialized() {
		if (!_debugState.initializedFromDebugManager) {
			InitializeDebugState();
		}
	}

	/// <summary>
	/// Overwrites the four scene settings and replaces, rather than merges, the hazard and flag
	/// lists, then marks the state as seeded.
	/// </summary>
	public void InitializeDebugState() {
		_debugState.foregroundTerrain = foregroundTerrain;
		_debugState.foregroundFeature = foregroundFeature;
		_debugState.backgroundTerrain = backgroundTerrain;
		_debugState.backgroundFeature = backgroundFeature;

		_debugState.hazards.Clear();
		_debugState.hazards.AddRange(hazards);

		_debugState.flags.Clear();
		for (int i = 0; i < flags.Length; ++i) {
			_debugState.flags.Add(flags[i]);
		}

		_debugState.initializedFromDebugManager = true;
	}


	/// <summary>
	/// Hotkeys are polled every frame, but only when the handler was created.
	/// </summary>
	private void Update() {
		if (_debugHotkeysHandler != null) {
			_debugHotkeysHandler.ProcessHotkeys();
		}
	}


	public bool ShouldEnableSteam() {
		var shouldEnable = true;

		// Steam doesn't seem to load properly in the hyrbid 2D/3D rendering thing I'm using for reflections,
		// remains stuck loading the main scene. Should be ok otherwise.
		if (Application.isEditor) {
			shouldEnable = enableSteamInEditor;
		}

		return shouldEnable;
	}


	/// <summary>
	/// Runs at every stage start through the event hooked in Initialize.
	/// </summary>
	private void OnStageStart() {
		if (AreDebugOptionsEnabled()) {
			for (int i = 0; i < forceDisplayAchievements.Length; ++i) {
				Managers.Achievements.ShowAchievementUnlocked(forceDisplayAchievements[i]);
			}
		}
	}


	#endregion
	#region Debug Actions


	/// <summary>
	/// Builds a stage of the given type at the player's current map position and sends game flow
	/// straight to it.
	/// </summary>
	public void EnterStage(StageTypeEnum stageType) {
		var stage = new MapStage(stageType, Managers.MapState.playerPosition);
		Managers.GameFlow.ToNextMapStage(stage);
	}


	/// <summary>
	/// Walks every AchievementEnum value except Unknown; true unlocks each one and false clears
	/// each one.
	/// </summary>
	public void SetAllAchievements(bool set) {
		foreach (AchievementEnum achievement in Enum.GetValues(typeof(AchievementEnum))) {
			if (achievement == AchievementEnum.Unknown) continue;

			if (set) {
				Managers.Achievements.OnAchievement(achievement);
			} else {
				Managers.Achievements.ClearAchievement(achievement);
			}
		}
	}


	/// <summary>
	/// Only ActionPlayer entries are touched; the active form is cast to PlayerForm to reach its
	/// cooldowns.
	/// </summary>
	public void ResetModuleCooldowns() {
		var players = _playersManager.GetPlayers();
		for (int i = 0; i < players.Count; ++i) {
			if (!(players[i] is ActionPlayer player)) continue;

			((PlayerForm)player.GetEntity().GetActiveForm()).ResetCooldowns();
		}
	}


	/// <summary>
	/// Pops one instance per ActionPlayer at its active form's position. A pooled Explosion deals
	/// DebugExplosionDamage credited to that player's entity. Nothing happens without a prefab or a
	/// PlayersManager.
	/// </summary>
	public void SpawnObjectOnPlayers() {
		if (hotkeySpawnOnPlayer != null && _playersManager != null) {
			var players = _playersManager.GetPlayers();
			for (int i = 0; i < players.Count; ++i) {
				if (!(players[i] is ActionPlayer player)) continue;

				var form = player.GetEntity().GetActiveForm();
				var thing = Managers.Pool.PopFromPool(hotkeySpawnOnPlayer, null, false, false);
				if (thing != null) {
					thing.SetPosition(form.GetPosition());
					thing.SetGameObjectActive(true);

					if (thing is Explosion explosion) {
						explosion.SetDamage(DebugExplosionDamage, player.GetEntity());
						explosion.Init(form);
					}
				}
			}
		}
	}


	#endregion
	#region On Manager Actions


	/// <summary>
	/// Closing is always possible; opening also needs the current play state to allow the debug
	/// menu.
	/// </summary>
	public void ToggleDebugMenu() {
		if (_debugMenu.gameObject.activeInHierarchy) {
			_debugMenu.Exit();
		} else {
			if (Managers.Scene.GetPlayState().AllowsDebugMenu()) {
				_debugMenu.OpenMenu();
			}
		}
	}


	/// <summary>
	/// With worldOffset 5, both WorldTierStarted and WorldTierReached rise by 5, so the started and
	/// reached tiers stay in step. valuesAlreadyOverriden is set even when options are off, so any
	/// later call does nothing.
	/// </summary>
	public void OverrideInitialValues() {
		if (!valuesAlreadyOverriden) {
			EnsureInitialized();

			if (AreDebugOptionsEnabled()) {
				OverrideShortcuts();
				Managers.GameState.WorldTierStarted += worldOffset;
				Managers.GameState.WorldTierReached += worldOffset;
				Managers.GameState.Credits += creditsOffset;
				Managers.GameState.Scrap += scrapOffset;
			}

			valuesAlreadyOverriden = true;
		}
	}


	/// <summary>
	/// Fills slots from the current player count up to the preinitialized array length. With one
	/// existing player and three entries, slots 1 and 2 are added and entry 0 is ignored. The count
	/// is read once, so players added here don't move the range.
	/// </summary>
	public void OverridePlayers() {
		if (AreDebugOptionsEnabled()) {
			for (int i = Managers.GameState.PlayerStates.Count; i < preinitializedPlayers.Length; ++i) {
				AddDebugPlayer(i);
			}
		}
	}


	/// <summary>
	/// Builds a PlayerState for one slot from its entry and adds it to DeadPlayers or PlayerStates,
	/// depending on isDead.
	/// </summary>
	private void AddDebugPlayer(int playerSlot) {
		var playerState = new PlayerState();
		playerState.playerSlot = playerSlot;

		var preinitializedPlayer = preinitializedPlayers[playerSlot];
		// An entry left at Unknown falls back to Ogmios.
		playerState.SetPlayerType(preinitializedPlayer.calsatia == CalsatiaType.Unknown ? CalsatiaType.Ogmios : preinitializedPlayer.calsatia, PilotType.AlienHumanoid);
		playerState.lastCalsatiaType = playerState.calsatiaType;
		playerState.inputMethod = preinitializedPlayer.inputMethod;
		// An entry with no input method gets one here. In PuppeteerMode it copies the method of
		// the highest slot in use, so several players share one input. Otherwise it steps from
		// Keyboard through Next() until it finds a method no player has, stopping at None.
		if (playerState.inputMethod == InputMethodEnum.None) {
			if (GetFlag(DebugFlagEnum.PuppeteerMode)) {
				int highestSlotInUse = _gameState.GetHighestPlayerSlotInUse();
				if (highestSlotInUse >= 0) {
					playerState.inputMethod = _gameState.GetPlayerState(highestSlotInUse).inputMethod;
				}
			} else {
				playerState.inputMethod = InputMethodEnum.Keyboard;
				while (_gameState.GetPlayerStateByInputMethod(playerState.inputMethod) != null && playerState.inputMethod != InputMethodEnum.None) {
					playerState.inputMethod = playerState.inputMethod.Next();
				}
			}
			// Reached when puppeteer mode found no player or the walk ran out; the player then
			// shares Keyboard.
			if (playerState.inputMethod == InputMethodEnum.None) {
				playerState.inputMethod = InputMethodEnum.Keyboard;
			}
		}

		playerState.isPilot = preinitializedPlayer.isPilot;
		playerState.paletteIndex = preinitializedPlayer.paletteIndex;
		playerState.deliverViaCapsule = false;

		// Health is set after EnsureInitialized. A living player gets GetMaxHealth minus
		// missingHealth, so a maximum of 6 with 2 missing gives 4.
		playerState.EnsureInitialized();
		playerState.extraHearts = preinitializedPlayer.extraHearts;
		playerState.startingForm = preinitializedPlayer.startingForm;
		if (preinitializedPlayer.isDead) {
			playerState.SetHealth(0);
		} else {
			playerState.SetHealth(playerState.GetMaxHealth() - preinitializedPlayer.missingHealth);
		}

		playerState.Initialize(SpawnCauseEnum.Player_DebugPreinitialized);

		if (preinitializedPlayers[playerSlot].isDead) {
			Managers.GameState.DeadPlayers.Add(playerState);
		} else {
			Managers.GameState.PlayerStates.Add(playerState);
		}
	}


	/// <summary>
	/// Per-slot setup read by AddDebugPlayer; missingHealth is ignored when isDead is set.
	/// </summary>
	[Serializable]
	public class DebugPreinitializedPlayer {
		public CalsatiaType calsatia = CalsatiaType.Medusa;
		public InputMethodEnum inputMethod;
		public int paletteIndex;
		public int extraHearts;
		public int missingHealth;
		public bool isPilot;
		public bool isDead;
		public int startingForm;
	}


	/// <summary>
	/// A value below 1 skips the write, so the save keeps its own progress.
	/// </summary>
	public void OverrideShortcuts() {
		if (AreDebugOptionsEnabled()) {
			if (lastWorldSeen >= 1) {
				Managers.Save.SetWorldSeenDebug(lastWorldSeen);
			}

			if (lastWorldShortcut >= 1) {
				Managers.Save.SetLastShortcutDebug(lastWorldShortcut);
			}
		}
	}


	/// <summary>
	/// Edits the caller's list in place, and only when DebugState has hazards. Each forced hazard
	/// is checked against the stage type and against the debug foreground terrain if one is set,
	/// otherwise the passed terrain. Banned hazards are logged and dropped, so the list can end up
	/// empty.
	/// </summary>
	public void OverrideHazards(List<HazardEnum> hazards, StageTypeEnum stageType, TerrainEnum terrain) {
		EnsureInitialized();

		if (AreDebugOptionsEnabled() && _debugState.hazards.Count > 0) {
			hazards.Clear();

			// Reassigning the parameter changes only the terrain used for the ban check below.
			if (_debugState.foregroundTerrain != TerrainEnum.Undefined) {
				terrain = _debugState.foregroundTerrain;
			}

			for (int i = 0; i < _debugState.hazards.Count; ++i) {
				var hazard = _debugState.hazards[i];
				if (!hazard.IsBanned(stageType, terrain)) {
					hazards.Add(_debugState.hazards[i]);
				} else {
					Log.Err($"Cannot debug force hazard {hazard}; it's banned for either stage type {stageType} or terrain {terrain}.");
				}
			}
		}
	}


	/// <summary>
	/// An original phase of 1 with dayPhaseOffset 2 returns 3; with options off the phase is
	/// unchanged.
	/// </summary>
	public int OverrideDayPhase(int originalPhase) {
		return originalPhase + (AreDebugOptionsEnabled() ? dayPhaseOffset : 0);
	}


	/// <summary>
	/// A gameSpeed of 2 on an original scale of 0.5 returns 1.
	/// </summary>
	public float OverrideTimeScale(float originalTimeScale) {
		return AreDebugOptionsEnabled() ? gameSpeed * originalTimeScale : originalTimeScale;
	}


	public float OverrideMapMovementSpeed(float originalMovementSpeed) {
		return originalMovementSpeed * (AreDebugOptionsEnabled() ? mapMovementSpeedFactor : 1);
	}


	/// <summary>
	/// Needs at least two entries: index 0 for the humanoid and index 1 for the beast.
	/// </summary>
	public void OverrideModules(ModulesState[] modulesStates) {
		if (AreDebugOptionsEnabled()) {
			OverrideModules(modulesStates[0].activeModules, humanoidActiveModules);
			OverrideModules(modulesStates[0].passiveModules, humanoidPassiveModules);
			OverrideModules(modulesStates[1].activeModules, beastActiveModules);
			OverrideModules(modulesStates[1].passiveModules, beastPassiveModules);
		}
	}


	/// <summary>
	/// Walks the player's slots, so overrides must have at least as many entries as playerModules.
	/// </summary>
	private void OverrideModules(ModuleSlot[] playerModules, ModuleEnum[] overrides) {
		for (int i = 0; i < playerModules.Length; ++i) {
			var module = overrides[i];
			if (module != ModuleEnum.None) {
				playerModules[i].SetModule(module, 0);
			}
		}
	}


	/// <summary>
	/// Only player-hostile entities change. EnemiesHaveOneHealth is checked first, so with both
	/// flags set enemies get 1 health.
	/// </summary>
	public int OverrideStartingHealth(int health, ActorEntity entity) {
		int adjustedHealth = health;

		if (AreDebugOptionsEnabled() && entity.GetFaction().IsPlayerHostile()) {
			if (GetFlag(DebugFlagEnum.EnemiesHaveOneHealth)) {
				adjustedHealth = 1;
			} else if (GetFlag(DebugFlagEnum.EnemiesHaveInfiniteHealth)) {
				adjustedHealth = GameConstants.BigNumber;
			}
		}

		return adjustedHealth;
	}


	/// <summary>
	/// Writes into the caller's list by index, so modules must have at least as many entries as
	/// overrideFreeModules; None entries keep the original choice.
	/// </summary>
	public void OverrideFreeModules(List<ModuleEnum> modules) {
		if (AreDebugOptionsEnabled() && overrideFreeModules.Length > 0) {
			for (int i = 0; i < overrideFreeModules.Length; ++i) {
				if (overrideFreeModules[i] != ModuleEnum.None) {
					modules[i] = overrideFreeModules[i];
				}
			}
		}
	}


	/// <summary>
	/// Reads DebugState rather than the inspector fields, so values from the scene setters take
	/// effect when the layer is rebuilt.
	/// </summary>
	public SceneComponent OverrideSceneForeground(SceneComponent originalForeground) {
		return GetOverridenSceneComponent(
			Managers.SceneComponents.stageForegrounds,
			_debugState.foregroundTerrain,
			_debugState.foregroundFeature,
			emptyForeground,
			originalForeground);
	}


	public SceneComponent OverrideSceneBackground(SceneComponent originalBackground) {
		return GetOverridenSceneComponent(
			Managers.SceneComponents.stageBackgrounds,
			_debugState.backgroundTerrain,
			_debugState.backgroundFeature,
			emptyBackground,
			originalBackground);
	}


	/// <summary>
	/// A forced feature picks the first component that has it. With no feature,
	/// TerrainEnum.Undefined keeps the original, None picks the empty prefab, and any other terrain
	/// picks the first component with that terrain. A search with no match returns null, which
	/// replaces the original.
	/// </summary>
	private SceneComponent GetOverridenSceneComponent(SceneComponent[] components, TerrainEnum terrain, FeatureEnum feature, SceneComponent empty, SceneComponent originalComponent) {
		var component = originalComponent;

		if (AreDebugOptionsEnabled()) {
			switch (feature) {
				case FeatureEnum.Undefined:
				case FeatureEnum.None:
				if (terrain != TerrainEnum.Undefined) {
						if (terrain == TerrainEnum.None) {
							component = empty;
						} else {
							component = GetSceneComponentByTerrain(components, terrain);
						}
					}
				break;
				default:
				component = GetSceneComponentByFeature(components, feature);
				break;
			}
		}

		return component;
	}


	/// <summary>
	/// The loop condition stops at the first match, so array order decides which component is used
	/// when several qualify.
	/// </summary>
	private SceneComponent GetSceneComponentByTerrain(SceneComponent[] components, TerrainEnum terrain) {
		SceneComponent component = null;
		for (int i = 0; i < components.Length && component == null; ++i) {
			if (components[i].HasTerrain(terrain)) {
				component = components[i];
			}
		}
		return component;
	}


	private SceneComponent GetSceneComponentByFeature(SceneComponent[] components, FeatureEnum feature) {
		SceneComponent component = null;
		for (int i = 0; i < components.Length && component == null; ++i) {
			if (components[i].HasFeature(feature)) {
				component = components[i];
			}
		}
		return component;
	}


	/// <summary>
	/// Start and DebugMenu never skip the dequeue; other buttons skip it only while
	/// DisableButtonDequeue is set.
	/// </summary>
	public bool SkipDequeue(InputActionEnum button) {
		return
			button != InputActionEnum.Start &&
			button != InputActionEnum.DebugMenu &&
			GetFlag(DebugFlagEnum.DisableButtonDequeue);
	}


	/// <summary>
	/// Returns false whenever debug options are off, whatever DebugState holds.
	/// </summary>
	public bool GetFlag(DebugFlagEnum flag) {
		EnsureInitialized();

		return AreDebugOptionsEnabled() && _debugState.flags.Contains(flag);
	}


	/// <summary>
	/// Writes DebugState directly, without the debug-options check that GetFlag applies.
	/// </summary>
	public void SetFlag(DebugFlagEnum flag, bool set) {
		if (set) {
			_debugState.flags.Add(flag);
		} else {
			_debugState.flags.Remove(flag);
		}
	}


	/// <summary>
	/// The new value comes from GetFlag, so with options off a toggle always sets the flag. HideUI
	/// also refreshes the canvas.
	/// </summary>
	public void ToggleFlag(DebugFlagEnum flag) {
		SetFlag(flag, !GetFlag(flag));

		if (flag == DebugFlagEnum.HideUI) {
			_canvasManager.UpdateUI();
		}
	}


	[Serializable]
	public class ForceSpaceshipMode {
		[Tooltip("Spaceship mode to override.")]
		public SpaceshipSceneManager.Mode mode = default;
		[Tooltip("If true, force the mode to be shown; if false, force the mode to be skipped.")]
		public bool show = default;
	}


	/// <summary>
	/// Starts from the caller's decision, and every matching entry overwrites it, so the last match
	/// in forceSpaceshipModes wins.
	/// </summary>
	public bool OverrideShouldShowSpaceshipMode(SpaceshipSceneManager.Mode mode, bool show) {
		var shouldShow = show;

		if (AreDebugOptionsEnabled()) {
			for (int i = 0; i < forceSpaceshipModes.Length; ++i) {
				if (forceSpaceshipModes[i].mode == mode) {
					shouldShow = forceSpaceshipModes[i].show;
				}
			}
		}

		return shouldShow;
	}


	public float GetStageIntroDelay() {
		return AreDebugOptionsEnabled() ? stageIntroDelay : 0;
	}


	public float GetCalsatiaIntroDelay() {
		return AreDebugOptionsEnabled() ? calsatiaIntroDelay : 0;
	}


	public bool ShouldOverrideWorldType() {
		return AreDebugOptionsEnabled() && worldType != WorldType.None;
	}


	/// <summary>
	/// Returns the field without the debug-options check; ShouldOverrideWorldType holds that check.
	/// </summary>
	public WorldType GetWorldType() {
		return worldType;
	}


	/// <summary>
	/// Returns null when debug options are off. Otherwise the text is pooled under the world canvas
	/// and tied to origin's GameObject.
	/// </summary>
	public DebugText CreateDebugText(Component origin) {
		DebugText debugText = null;

		if (AreDebugOptionsEnabled()) {
			debugText = Managers.Pool.PopFromPool(debugTextPrefab, Managers.WorldCanvas.transform, true, true);
			debugText.SetSource(origin.gameObject);
		}

		return debugText;
	}


	/// <summary>
	/// A sky change is followed by a foreground rebuild.
	/// </summary>
	public void SetSky(SkyInfo skyInfo) {
		Managers.Sky.OverrideSky(skyInfo);
		Managers.SceneComponents.DebugRecreateForeground();
	}


	/// <summary>
	/// Each scene setter stores the new value in DebugState, then rebuilds the matching layer.
	/// </summary>
	public void SetForegroundTerrain(TerrainEnum terrain) {
		_debugState.foregroundTerrain = terrain;
		Managers.SceneComponents.DebugRecreateForeground();
	}


	public void SetForegroundFeature(FeatureEnum feature) {
		_debugState.foregroundFeature = feature;
		Managers.SceneComponents.DebugRecreateForeground();
	}


	public void SetBackgroundTerrain(TerrainEnum terrain) {
		_debugState.backgroundTerrain = terrain;
		Managers.SceneComponents.DebugRecreateBackground();
	}


	public void SetBackgroundFeature(FeatureEnum feature) {
		_debugState.backgroundFeature = feature;
		Managers.SceneComponents.DebugRecreateBackground();
	}


	/// <summary>
	/// Replaces all forced hazards with this one and recreates the stage hazards from that list at
	/// once.
	/// </summary>
	public void SetHazard(HazardEnum hazard) {
		_debugState.hazards.Clear();
		_debugState.hazards.Add(hazard);
		Managers.Hazard.CreateStageHazards(_debugState.hazards, true);
	}


	#endregion
}
