/*
 * Runs the conquest-map scene. On Start it builds the terrain and stage visuals, fog of war and
 * UI, or it sends play back to the conquest map when no map has been generated. Each unpaused
 * frame hands movement to MapMovement, and CheckStageEntry either enters the stage under the
 * player or shows the entry prompt. When the scene resumes with _mapState.currentStage set,
 * MapReturnCoroutine plays that stage's outcome: explosion, shield retreat, resistance drain,
 * planet events, then boss handling that may spawn reinforcements or the exit spaceship, followed
 * by one turn of movement. These steps share the shield column, current stage, last reinforcement
 * and music position stored in _mapState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapSceneManager : GameSceneManager
{
	/// <summary>
	/// Column offset from the right edge used by GetValidStageSpawnTile; the exit spaceship, and
	/// any stage whose column range collapses, spawns in column mapWidth - 1.
	/// </summary>
	private const int RightEdgeSpawnClearance = 1;
	/// <summary>
	/// Rows kept clear at top and bottom when spawning: rows run from 2 to mapHeight - 3, so a map
	/// 10 high allows rows 2 to 7.
	/// </summary>
	private const int TopBottomEdgeSpawnClearance = 2;
	/// <summary>
	/// Columns kept clear to the right of the active shield and before the right edge when choosing
	/// a spawn column.
	/// </summary>
	private const int ShieldSpawnClearance = 2;

	/// <summary>
	/// Turns of map movement that pass after coming back from a stage.
	/// </summary>
	private const int MapReturnElapsedTurns = 1;
	/// <summary>
	/// Columns the shield retreats when a lone player selects a calsatia while the shield is
	/// active; clamped so shieldX never drops below 4.
	/// </summary>
	private const int ShieldContinueRetreat = 10;

	/// <summary>
	/// Seconds waited after the world-conquered text when the scene then exits to the spaceship.
	/// </summary>
	private const float PostConqueredMessageDelay = 0.5f;

	public MapRenderer mapRenderer;
	public GameObject stageEnterPromptPrefab;
	public Explosion largeStageExplosionPrefab;
	public AudioClip largeStageExplosionSound;
	public Explosion smallStageExplosionPrefab;
	public AudioClip smallStageExplosionSound;
	/// <summary>
	/// Added to the centre of the bounds computed in Initialize.
	/// </summary>
	public Vector2 mapBoundsOffset;
	/// <summary>
	/// Added to the bounds size; Bounds grows around its centre, so the padding is split equally
	/// between both sides.
	/// </summary>
	public Vector2 mapBoundsPadding;

	private DebugManager _debugManager;
	private MapPlayersManager _mapPlayersManager;
	private StageInfoManager _stageInfoManager;
	private TutorialManager _tutorialManager;
	private PlanetaryResistanceManager _planetaryResistanceManager;
	/// <summary>
	/// Speed used by both shield-movement animations; 4 unless the debug manager overrides it.
	/// </summary>
	private float _shieldRetreatSpeed;
	private MapMovement _mapMovement;

	private AStar _aStar;

	private GameObject _stageEnterPrompt;
	private Bounds _mapBounds;
	/// <summary>
	/// Written only by CheckStageEntry and read by UpdateStageEnterPrompt, so it keeps its last
	/// value until the next entry check.
	/// </summary>
	private bool _playerOverStage;

	protected override void Initialize()
	{
		base.Initialize();

		_debugManager = Managers.Debug;
		_stageInfoManager = Managers.StageInfo;
		_planetaryResistanceManager = Managers.PlanetaryResistance;
		_tutorialManager = Managers.Tutorial;
		// The scene's players manager must be a MapPlayersManager, or this cast throws.
		_mapPlayersManager = (MapPlayersManager) _playersManager;

		_stageEnterPrompt = Instantiate(stageEnterPromptPrefab, Managers.WorldCanvas.transform);
		_aStar = new AStar();
		_mapMovement = new MapMovement(this);

		_shieldRetreatSpeed = Managers.Debug.OverrideMapMovementSpeed(4f);

		// Each tile covers 1.6 scene units. For example, a 20 by 10 map gives a 32 by 16 box
		// centred at (16, 8) before the offset and padding are applied.
		Vector2 mapSize = new Vector2(_mapState.mapWidth * 1.6f, _mapState.mapHeight * 1.6f);
		_mapBounds = new Bounds(mapSize / 2, mapSize);
		_mapBounds.center += (Vector3) mapBoundsOffset;
		_mapBounds.size += (Vector3) mapBoundsPadding;
	}

	protected override void Start()
	{
		base.Start();

		// Without a generated map the scene leaves at once, and the error is logged only outside
		// the editor.
		if (!_mapState.isMapGenerated)
		{
			if (!Managers.Debug.IsEditor()) Log.Err("Map manager scene reached without a generated map.");
			_gameFlowManager.ToConquestMap(StageStateEnum.Normal);
			return;
		}

		PlayMapMusic();
		UpdateDifficultyDisplay();

		mapRenderer.CreateTerrainVisuals();
		mapRenderer.CreateStageVisuals();
		UpdateFogOfWar();
		UpdatePlayersZ();

		_canvasManager.ShowUI(UIDisplayEnum.CurrentWorld, UIDisplayEnum.Scrap, UIDisplayEnum.Credits);
	}

	protected override void OnPreloadComplete()
	{
		base.OnPreloadComplete();

		// A set currentStage means play is coming back from a stage. The return coroutine keeps
		// movement locked until the outcome has played; otherwise movement is unlocked straight
		// away.
		if (_mapState.currentStage != null) StartCoroutine(MapReturnCoroutine());
		else _mapMovement.LockMovement(false);

		Managers.Tutorial.OnTutorialCondition(TutorialType.MapMovement);
	}

	protected override void Update()
	{
		base.Update();
		// Movement is not processed while time is paused.
		if (Time.timeScale > 0)
		{
			_mapMovement.ProcessMovement();
		}
		if (_debugManager.AreDebugOptionsEnabled())
		{
			DebugDrawStagePaths();
		}
	}

	private IEnumerator MapReturnCoroutine()
	{
		// Locks movement and refreshes the prompt so that it reflects the lock for the whole
		// return sequence.
		_mapMovement.LockMovement(true);
		UpdateStageEnterPrompt();

		// The bridge flag is used once: a small explosion plays at the player's tile and the flag
		// is cleared.
		if (_mapState.bridgeDestroyed)
		{
			StageExplosion(_mapState.playerPosition, false);
			_mapState.bridgeDestroyed = false;
		}

		MapStage stage = _mapState.currentStage;
		// Exploding stages run the full destruction sequence and fleeing convoys run their flee;
		// any other state goes straight to the movement turn.
		if (stage.state.Equals(StageStateEnum.Exploding))
		{
			yield return OnStageDestroyedCoroutine(stage);
		}
		else if (stage.state.Equals(StageStateEnum.Fleeing))
		{
			yield return _mapMovement.ConvoyFleeCoroutine(stage);
		}

		yield return MapMovementCoroutine(MapReturnElapsedTurns, _mapState.playerPosition, MapMovementCauseEnum.ReturnToMap);

		// currentStage is cleared only after the movement turn. Automatic entry is then checked
		// with manualEntry false, so only stages marked isAutomaticEntry can be entered here.
		_mapState.currentStage = null;
		CheckStageEntry(false);
	}

	public void EnableShield(bool enable)
	{
		_mapState.isShieldActive = enable;
		mapRenderer.planetaryShield.SetGameObjectActive(enable);
	}

	public void AdvanceShield(int turns)
	{
		mapRenderer.planetaryShield.AdvanceShield(turns);
	}

	public IEnumerator MapMovementCoroutine(int turns, Vector2i playerOrigin, MapMovementCauseEnum cause)
	{
		yield return _mapMovement.MapMovementCoroutine(turns, playerOrigin, cause);
	}

	public bool CheckStageEntry(bool manualEntry = true)
	{
		MapStage stageToEnter = null;

		_playerOverStage = false;
		List<MapStage> stages = _mapState.GetMapStagesUnderPlayer();
		// Walks the stages under the player from last to first and stops at the first active one
		// allowed by the entry mode, so later list entries win. _playerOverStage becomes true
		// whenever any stage is underneath, active or not.
		for (int i = stages.Count - 1; i >= 0 && stageToEnter == null; i--)
		{
			_playerOverStage = true;
			if (stages[i].IsActiveState())
			{
				if (manualEntry || stages[i].isAutomaticEntry)
				{
					stageToEnter = stages[i];
				}
			}
		}

		if (stageToEnter != null)
		{
			EnterStage(stageToEnter);
		}
		else
		{
			UpdateStageEnterPrompt();
		}

		return stageToEnter != null;
	}

	public void UpdateStageEnterPrompt()
	{
		// The prompt shows only while over a stage, in the Playing state, with movement allowed;
		// it is placed one unit below the player's tile.
		_stageEnterPrompt.SetActive(_playerOverStage && GetPlayState() == PlayStateEnum.Playing && _mapMovement.CanPlayersMove());

		if (_stageEnterPrompt.activeSelf)
		{
			_stageEnterPrompt.transform.position = MapUtils.MapToScenePosition(_mapState.playerPosition) + Vector2.down;
		}
	}

	private void EnterStage(MapStage stage)
	{
		// The exit spaceship ends the world, the debug flag destroys enemies in place, and every
		// other stage loads its own scene.
		if (stage.type == StageTypeEnum.ExitSpaceship)
		{
			StartCoroutine(TakeOffCoroutine(stage));
		}
		else if (_debugManager.GetFlag(DebugFlagEnum.AutoDestroyMapEnemies) && StageTypeEnumExtensionMethods.IsEnemy(stage.type))
		{
			// skip the other stages if the debug option is enabled
			stage.state = StageStateEnum.Exploding;
			// Reuses the return coroutine, so a debug kill gets the same explosion, shield, event
			// and boss handling as a real one.
			_mapState.currentStage = stage;
			StartCoroutine(MapReturnCoroutine());
		}
		else
		{
			// The music position is saved before leaving so that PlayMapMusic can resume from it.
			_mapState.musicPosition = _musicManager.GetMusicPosition();
			_gameFlowManager.ToNextMapStage(stage);
		}
	}

	public AStar GetAStar()
	{
		return _aStar;
	}

	/// <summary>
	/// Returns the connection from origin to destination with the lowest navInfo cost, or null if
	/// none leads there. The strict comparison keeps the first of equal-cost connections and never
	/// selects one costing int.MaxValue. For example, with costs 3 and 1 the cost-1 connection is
	/// returned.
	/// </summary>
	public MapTileConnection GetCheapestConnection(Vector2i origin, Vector2i destination, MapNavInfo navInfo)
	{
		MapTileConnection cheapestConnection = null;
		int cheapestConnectionCost = int.MaxValue;
		MapTileInfo originTile = _mapState.tiles[origin.x, origin.y];
		for (int i = 0; i < originTile.connections.Count; i++)
		{
			if (navInfo.GetCost(originTile.connections[i].connectionType) < cheapestConnectionCost &&
				originTile.connections[i].destination.position.Equals(destination))
			{
				cheapestConnection = originTile.connections[i];
				cheapestConnectionCost = navInfo.GetCost(originTile.connections[i].connectionType);
			}
		}
		return cheapestConnection;
	}

	public override void OnSceneEnded(bool failure = false)
	{
		// Runs the same steps whatever value failure has: the world advances, the reached tier is
		// saved, and play goes to the spaceship.
		_gameState.AdvanceWorld();
		Managers.Save.ReachedWorld(_gameState.WorldTierReached);
		Managers.GameFlow.ToSpaceship();
	}

	private IEnumerator OnStageDestroyedCoroutine(MapStage stage)
	{
		// The state changes first, so the visual refresh at the end of the explosion animation
		// shows the stage as destroyed.
		stage.SetState(StageStateEnum.Destroyed);

		StageInfo stageInfo = _stageInfoManager.GetStage(stage.type);

		yield return AnimateStageExplosionCoroutine(stage);

		ActionStageInfo actionStage = stageInfo as ActionStageInfo;
		// Only action stages move the shield, drain resistance and can trigger events or boss
		// handling.
		if (actionStage != null)
		{
			// The shield retreat and the bar depletion run at the same time; both must finish
			// before any events are checked.
			Coroutine shieldCoroutine = StartCoroutine(ShieldRetreatCoroutine(stage, actionStage));
			Coroutine depleteBarCoroutine = StartCoroutine(_planetaryResistanceManager.DepleteBarCoroutine(actionStage.resistancePoints, MapUtils.MapToScenePosition(stage.position)));

			yield return shieldCoroutine;
			yield return depleteBarCoroutine;

			bool isFirstEvent = true;
			PlanetEvent planetEvent;
			// Triggered events are drained one at a time, with a one-second pause only before the
			// first. nextEvent advances after each event.
			do
			{
				planetEvent = _planetaryResistanceManager.GetTriggeredEvent();
				if (planetEvent != null)
				{
					if (isFirstEvent)
					{
						yield return new WaitForSeconds(1f);
						isFirstEvent = false;
					}

					yield return planetEvent.TriggerCoroutine();
					_mapState.nextEvent++;
				}
			} while (planetEvent != null);

			// The order of these two actions matters: if we spawn the reinforcement before emptying the planet resistance bar, it will trigger the planet resistance event prematurely.
			if (stage.isBoss)
			{
				yield return OnBossDestroyedCoroutine();
			}
		}
	}

	private IEnumerator ShieldRetreatCoroutine(MapStage stage, ActionStageInfo stageInfo)
	{
		// Zero or negative retreat values leave the shield in place. For example, shieldX 12 with
		// a retreat of 3 becomes 9 before the movement animation.
		if (stageInfo.shieldRetreat > 0)
		{
			yield return mapRenderer.planetaryShield.AnimateStageDestroyedLightningCoroutine(stage.position, stageInfo.shieldRetreat + 1);

			_mapState.shieldX -= stageInfo.shieldRetreat;
			yield return mapRenderer.planetaryShield.AnimateShieldMovementCoroutine(_shieldRetreatSpeed);
		}
	}

	public IEnumerator AnimateStageExplosionCoroutine(MapStage stage)
	{
		StageExplosion(stage.position, IsLargeMapExplosion(stage.type));
		// The explosion starts, and 0.2 seconds later the stage sprite is refreshed to its new
		// state.
		yield return new WaitForSeconds(0.2f);

		mapRenderer.UpdateStageVisuals(stage);
	}

	private bool IsLargeMapExplosion(StageTypeEnum stageType)
	{
		// Squads and convoys get the small explosion; every other stage type gets the large one.
		return !stageType.IsSquad() && !stageType.IsConvoy();
	}

	private IEnumerator OnBossDestroyedCoroutine()
	{
		bool noMoreBossStages = false;
		bool noMoreReinforcements = false;

		// Counts the bosses still active. With none left and no reinforcements queued, the music
		// returns to the world map and the exit spaceship spawns. With none left but
		// reinforcements queued, the next one spawns. While any boss remains, nothing happens.
		int bossStageCount = 0;
		for (int i = 0; i < _mapState.stages.Count; i++)
		{
			if (_mapState.stages[i].IsActiveState() && _mapState.stages[i].isBoss)
			{
				bossStageCount++;
			}
		}

		if (bossStageCount == 0)
		{
			noMoreBossStages = true;
			noMoreReinforcements = _mapState.remainingReinforcements.Count == 0;
		}

		if (noMoreReinforcements)
		{
			// Clearing lastReinforcement makes PlayMapMusic choose the world-map music.
			_mapState.lastReinforcement = StageTypeEnum.Undefined;
			PlayMapMusic();
			yield return SpawnStageCoroutine(StageTypeEnum.ExitSpaceship, false);
		}
		else if (noMoreBossStages)
		{
			yield return SpawnStageCoroutine(_mapState.remainingReinforcements.Dequeue(), true);
		}
	}

	public override void SetPlayState(PlayStateEnum newState)
	{
		base.SetPlayState(newState);
		// Every play-state change also refreshes the entry prompt.
		UpdateStageEnterPrompt();
	}

	private IEnumerator TakeOffCoroutine(MapStage stage)
	{
		// Victory is set before anything else; the SkipVictory debug flag jumps straight to ending
		// the scene.
		SetPlayState(PlayStateEnum.Victory);

		if (!Managers.Debug.GetFlag(DebugFlagEnum.SkipVictory))
		{
			// Guarantees calsatias visuals update for spaceship
			List<MapPlayer> calsatias = _mapPlayersManager.GetMapPlayers();
			for (int i = 0; i < calsatias.Count; i++)
			{
				calsatias[i].GetMapSprite().SetGameObjectActive(false);
			}

			MapSprite ship = mapRenderer.GetMapSprite(stage);
			MapSpawnSequence spawnSequence = ship.GetComponent<MapSpawnSequence>(false);
			if (spawnSequence)
			{
				yield return spawnSequence.DespawnCoroutine();
			}

			// With the shield up, the ship destroys it and the world-conquered message plays;
			// otherwise there is a one-second realtime pause.
			if (_mapState.isShieldActive)
			{
				// The shield sprite is a child of the map sprite. To prevent the planetary shield logic from messing this up, we unlink the sprite here.
				mapRenderer.UnlinkSprite(stage);

				MapSpaceshipDestroyingShieldSequence shieldSequence = ship.GetComponent<MapSpaceshipDestroyingShieldSequence>();
				yield return shieldSequence.DestroyShieldCoroutine();
				yield return WorldConqueredCoroutine(true);
			}
			else
			{
				yield return Managers.Time.WaitForSecondsRealtime(1f);
			}
		}

		OnSceneEnded(false);
	}

	/// <summary>
	/// Collapses the shield and shows the world-conquered text. If exitToSpaceship is true, it
	/// waits briefly and leaves the state at Victory for the caller; otherwise it hides the text
	/// and returns to Playing.
	/// </summary>
	public IEnumerator WorldConqueredCoroutine(bool exitToSpaceship)
	{
		SetPlayState(PlayStateEnum.Victory);

		yield return mapRenderer.planetaryShield.CollapseCoroutine();

		string worldConqueredText = string.Format(UIStrings.WorldConquered, Managers.GameState.GetCurrentWorld().name);
		yield return _canvasManager.ShowProgressiveTextCoroutine(worldConqueredText, true);

		if (exitToSpaceship)
		{
			yield return new WaitForSeconds(PostConqueredMessageDelay);
		}
		else
		{
			_canvasManager.ShowMidScreenLargeText(false);
			SetPlayState(PlayStateEnum.Playing);
		}
	}

	public IEnumerator SpawnStageCoroutine(StageTypeEnum stageType, bool isReinforcements)
	{
		// The spawn runs as a cutscene. Playing is restored at the end only if nothing has changed
		// the state meanwhile.
		SetPlayState(PlayStateEnum.MapCutscene);

		StageInfo stageInfo = _stageInfoManager.GetStage(stageType);

		Vector2i spawnPosition;
		// A debug flag spawns the stage on the player's own tile instead of searching for a spawn
		// tile.
		if (_debugManager.GetFlag(DebugFlagEnum.SpawnMapStagesOnPlayer))
		{
			spawnPosition = _mapState.playerPosition;
		}
		else
		{
			spawnPosition = GetValidStageSpawnTile(stageInfo).position;
		}

		if (isReinforcements)
		{
			// Reinforcements stop the music and reset the saved position so that their own music,
			// chosen through lastReinforcement, starts from the beginning.
			_musicManager.StopMusic();
			_mapState.musicPosition = 0;
			_canvasManager.ShowMidScreenLargeText(true, UIStrings.ReinforcementWarning);
			_audioManager.PlayAlarm();
			_mapState.lastReinforcement = stageType;
		}

		MapStage stage = _mapState.CreateMapStage(stageType, spawnPosition);

		MapSpawnSequence spawnSequence = mapRenderer.CreateStageSprite(stage).GetComponent<MapSpawnSequence>(false);
		// Stage sprites without a spawn sequence appear immediately.
		if (spawnSequence != null) yield return spawnSequence.SpawnCoroutine(spawnPosition);

		if (isReinforcements)
		{
			PlayMapMusic();
			_canvasManager.ShowMidScreenLargeText(false);
		}

		if (GetPlayState() == PlayStateEnum.MapCutscene) SetPlayState(PlayStateEnum.Playing);

		// Tells the tutorial whether the exit ship or an ordinary stage appeared.
		_tutorialManager.OnTutorialCondition(stageType == StageTypeEnum.ExitSpaceship ? TutorialType.ExitMapSpawn : TutorialType.MapStageSpawned);
	}

	private void DebugDrawStagePaths()
	{
		foreach (MapStage stage in _mapState.stages)
		{
			if (stage.IsActiveState()) stage.DrawPath();
		}
	}

	public void DebugDestroyStage()
	{
		if (_mapMovement.CanPlayersMove())
		{
			bool stageDestroyed = false;
			// Marks the first active enemy stage in list order as exploding and sends it through
			// the normal return sequence; does nothing while players cannot move.
			for (int i = 0; i < _mapState.stages.Count && !stageDestroyed; i++)
			{
				if (_mapState.stages[i].IsActiveState() && _mapState.stages[i].type.IsEnemy())
				{
					stageDestroyed = true;
					_mapState.stages[i].state = StageStateEnum.Exploding;
					_mapState.currentStage = _mapState.stages[i];
					StartCoroutine(MapReturnCoroutine());
				}
			}
		}
	}

	private void StageExplosion(Vector2i position, bool isLarge)
	{
		Explosion explosion = _pool.PopFromPool(isLarge ? largeStageExplosionPrefab : smallStageExplosionPrefab);
		// If the pool returns no explosion, nothing is shown.
		if (explosion != null)
		{
			explosion.SetOverrideSound(isLarge ? largeStageExplosionSound : smallStageExplosionSound);
			explosion.Init(MapUtils.MapToScenePosition(position));
		}
	}

	public override bool HasSceneBounds()
	{
		return true;
	}

	public override Bounds GetSceneBounds()
	{
		return _mapBounds;
	}

	public override StageCategoryEnum GetStageCategory()
	{
		return StageCategoryEnum.Map;
	}

	private void UpdatePlayersZ()
	{
		List<MapPlayer> players = _mapPlayersManager.GetMapPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			players[i].UpdateZ();
		}
	}

	private void PlayMapMusic()
	{
		MusicType music;
		// Plays world-map music unless a reinforcement set its own, resuming from the saved
		// position.
		if (_mapState.lastReinforcement == StageTypeEnum.Undefined) music = MusicType.WorldMap;
		else music = _mapState.lastReinforcement.GetMusicUsage();
		_musicManager.PlayMusic(music, true, _mapState.musicPosition, false);
	}

	public override void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
	{
		base.OnPlayerCreated(player, origin);
		mapRenderer.UpdateFogOfWar();

		// Only a calsatia-select spawn, with exactly one player and the shield active, pushes the
		// shield back.
		if (origin == SpawnCauseEnum.Player_CalsatiaSelected && _gameState.GetPlayerCount() == 1 && _mapState.isShieldActive)
		{
			StartCoroutine(PlayerContinueRetreatShieldCoroutine());
		}
	}

	public void UpdateFogOfWar()
	{
		// When the debug flag disables fog, tiles are left unchanged but the visuals are still
		// refreshed.
		if (!Managers.Debug.GetFlag(DebugFlagEnum.DisableFogOfWar))
		{
			int range = GetPlayerVisionRange();
			bool defog;
			Vector2i tilePosition = Vector2i.zero;
			for (tilePosition.x = 0; tilePosition.x < _mapState.mapWidth; tilePosition.x++)
			{
				for (tilePosition.y = 0; tilePosition.y < _mapState.mapHeight; tilePosition.y++)
				{
					// The defog value is true for tiles out of view and is passed as the fog
					// argument. Out-of-sight Visible tiles therefore become Fogged, and tiles in
					// sight become Visible.
					defog = !_mapState.IsVisible(_mapState.playerPosition, tilePosition, range, true);
					SetFogOfWar(tilePosition, defog);
				}
			}
		}

		mapRenderer.UpdateMapVisuals();
	}

	/// <summary>
	/// Uses the largest vision range among map players, or 0 if there are none.
	/// </summary>
	private int GetPlayerVisionRange()
	{
		int range = 0;
		List<BasePlayer> players = _playersManager.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i] is MapPlayer mapPlayer)
			{
				range = Mathf.Max(range, mapPlayer.GetVisionRange());
			}
		}
		return range;
	}

	/// <summary>
	/// Reveals the tile and its four orthogonal neighbours. Only the neighbours are bounds-checked,
	/// so position itself must be inside the map.
	/// </summary>
	public void Defog(Vector2i position)
	{
		SetFogOfWar(position, false);
		SetFogOfWarIfWithinMap(position + Vector2i.up, false);
		SetFogOfWarIfWithinMap(position + Vector2i.down, false);
		SetFogOfWarIfWithinMap(position + Vector2i.left, false);
		SetFogOfWarIfWithinMap(position + Vector2i.right, false);

		mapRenderer.UpdateMapVisuals();
	}

	private void SetFogOfWarIfWithinMap(Vector2i position, bool fog)
	{
		if (_mapState.IsWithinMap(position))
		{
			SetFogOfWar(position, fog);
		}
	}

	private void SetFogOfWar(Vector2i position, bool fog)
	{
		MapTileInfo tile = _mapState.tiles[position.x, position.y];
		// Fogging only turns Visible into Fogged and leaves other states alone; clearing makes any
		// non-Visible tile Visible.
		if (fog && tile.visibility == MapVisibilityEnum.Visible)
		{
			tile.visibility = MapVisibilityEnum.Fogged;
		}
		else if (!fog && tile.visibility != MapVisibilityEnum.Visible)
		{
			tile.visibility = MapVisibilityEnum.Visible;
		}
	}

	/// <summary>
	/// Picks the column range, narrows it to its last quarter, collects rows 2 to mapHeight - 3,
	/// shuffles the tiles and returns the first one CanSpawnIn accepts. Example: width 20 with no
	/// shield gives columns 10 to 18, narrowed to (10 + 54) / 4 = 16, so 16 to 18. An active shield
	/// at 17 gives 19 to 18, which collapses to column 19.
	/// </summary>
	public MapTileInfo GetValidStageSpawnTile(StageInfo stage)
	{
		MapTileInfo tile = null;
		List<MapTileInfo> tilesToTry = new List<MapTileInfo>();

		int columnMin, columnMax;
		if (stage.type == StageTypeEnum.ExitSpaceship)
		{
			columnMin = columnMax = _mapState.mapWidth - RightEdgeSpawnClearance;
		}
		else if (_mapState.isShieldActive)
		{
			columnMin = _mapState.shieldX + ShieldSpawnClearance;
			columnMax = _mapState.mapWidth - ShieldSpawnClearance;
		}
		else
		{
			columnMin = _mapState.mapWidth / 2;
			columnMax = _mapState.mapWidth - ShieldSpawnClearance;
		}

		int rowMin = TopBottomEdgeSpawnClearance;
		int rowMax = _mapState.mapHeight - (TopBottomEdgeSpawnClearance + 1);

		if (columnMin > columnMax)
		{
			columnMin = columnMax = _mapState.mapWidth - RightEdgeSpawnClearance;
		}
		else
		{
			columnMin = (columnMin + columnMax * 3) / 4;
		}

		for (int column = columnMin; column <= columnMax; column++)
		{
			for (int row = rowMin; row <= rowMax; row++)
			{
				tilesToTry.Add(_mapState.tiles[column, row]);
			}
		}

		tilesToTry.Shuffle();

		for (int i = 0; i < tilesToTry.Count && tile == null; i++)
		{
			tile = tilesToTry[i];
			if (!stage.CanSpawnIn(_mapState, tile))
			{
				tile = null;
			}
		}

		// When no tile passes, the first shuffled tile is used; mapHeight must be at least 5 so
		// that the list is not empty.
		if (tile == null)
		{
			Log.Err("Could not find valid tile to spawn " + stage.name + "; spawning in random tile.");
			tile = tilesToTry[0];
		}

		return tile;
	}

	/// <summary>
	/// Called at the end of a turn to refresh fog, player depth and the difficulty display.
	/// </summary>
	public void OnTurnEnded()
	{
		UpdateFogOfWar();
		UpdatePlayersZ();
		UpdateDifficultyDisplay();
	}

	public void DebugSkipTurn()
	{
		// A debug step that moves the players one turn from where they stand, only while movement
		// is allowed.
		if (_mapMovement.CanPlayersMove()) StartCoroutine(_mapPlayersManager.MovePlayersCoroutine(_mapState.playerPosition, 1, MapMovementCauseEnum.DebugSkipTurn));
	}

	/// <summary>
	/// Positions outside the map are ignored. Stages are removed back to front so that RemoveAt
	/// does not skip entries, and the tile visual is rebuilt afterwards.
	/// </summary>
	public void Terraform(Vector2i mapPosition, TerrainEnum newTerrain, bool removeStages, bool removeFeatures)
	{
		if (_mapState.IsWithinMap(mapPosition))
		{
			MapTileInfo tile = _mapState.tiles[mapPosition.x, mapPosition.y];
			tile.terrain = newTerrain;

			if (removeStages)
			{
				for (int i = _mapState.stages.Count - 1; i >= 0; i--)
				{
					MapStage stage = _mapState.stages[i];
					if (stage.position.Equals(mapPosition))
					{
						_mapState.stages.RemoveAt(i);
						mapRenderer.RemoveSprite(stage);
					}
				}
			}

			if (removeFeatures)
			{
				tile.paths.Clear();
				tile.features.Clear();
			}

			mapRenderer.CreateMapTile(mapPosition.x, mapPosition.y);
		}
	}

	public void PreloadTerrain(TerrainEnum terrain, int amount)
	{
		mapRenderer.PreloadTerrain(_pool, terrain, amount);
	}

	private IEnumerator PlayerContinueRetreatShieldCoroutine()
	{
		_mapMovement.LockMovement(true);
		UpdateStageEnterPrompt();
		// For example, shieldX 20 becomes 10 and shieldX 9 becomes 4; movement stays locked until
		// the animation ends.
		_mapState.shieldX = Mathf.Max(4, _mapState.shieldX - ShieldContinueRetreat);
		yield return mapRenderer.planetaryShield.AnimateShieldMovementCoroutine(_shieldRetreatSpeed);
		_mapMovement.LockMovement(false);
	}
}
