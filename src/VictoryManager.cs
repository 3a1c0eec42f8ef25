using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the end-of-stage sequence once a victory or failure is reported and at least one player is
/// alive, then saves and leaves the scene.
/// </summary>
public class VictoryManager : BaseManager
{
	#region Components

	public AudioClip scrapAwardSound;

	#endregion

	#region Members

	// End of stage state
	private bool _stageEnded;
	private bool _failure;

	// Manager references
	private GameState _state;
	private MapState _mapState;
	private PlayersManager _playersManager;
	private CanvasManager _canvasManager;
	private BaseSceneManager _sceneManager;
	private PickupManager _pickupManager;
	private GameFlowManager _gameFlowManager;
	private TimeManager _timeManager;
	private AudioManager _audioManager;

	#endregion

	#region Unity functions

	void Start()
	{
		// Caching manager references
		_state = Managers.GameState;
		_mapState = Managers.MapState;
		_sceneManager = Managers.Scene;
		_playersManager = Managers.Players;
		_canvasManager = Managers.Canvas;
		_gameFlowManager = Managers.GameFlow;
		_timeManager = Managers.Time;
		_audioManager = Managers.Audio;
		_pickupManager = Managers.GetManager<PickupManager>(false);
	}

	#endregion

	#region Public functions

	// Has the stage ended ?
	public bool IsStageEnded()
	{
		return _stageEnded;
	}

	// Call when victory condition is fulfilled, on victory or expanding platform
	public void EndStage(bool failure = false)
	{
		if (!Managers.Debug.GetFlag(DebugFlagEnum.DisableVictory))
		{
			_stageEnded	= true;
			_failure = failure;
			CheckStageEnded();
		}
	}

	public void CheckStageEnded()
	{
		// Once a stage has ended and a player is alive, start the victory sequence
		if (_stageEnded && _state.AnyPlayerAlive(false))
		{
			// Don't trigger the victory sequence multiple times!
			// Do that by checking whether or not it's already the victory state.
			if (_sceneManager.GetPlayState() != PlayStateEnum.Victory)
			{
				// Initiate the rest of the end of stage
				StartCoroutine(StageEndCoroutine());
			}
		}
	}

	private IEnumerator StageEndCoroutine()
	{
		Scene activeScene = _sceneManager.GetScene();

		// reward an achievement
		if (_sceneManager.IsActionScene() && !_failure)
		{
			Managers.Achievements.OnSceneVictory();

			if (activeScene.isFinalBoss)
			{
				Managers.Achievements.OnGameVictory();
			}
		}

		// Don't show victory anything if we are in otggle
		if (!Managers.Debug.GetFlag(DebugFlagEnum.SkipVictory))
		{
			// Change the level state to victory
			_sceneManager.SetPlayState(PlayStateEnum.Victory);
			// Restores normal speed, since the stage may have ended while slowed or paused.
			Managers.Time.SetTimeScale(1);

			// Scene victory delay before other coroutines get going
			yield return Managers.Time.WaitForSecondsRealtime(activeScene.victoryDelay);

			// Progressively reveal victory text
			bool wordByWord = false;
			// wordByWord stays false on failure because only GetVictoryText sets it.
			string victoryText = _failure ? GetFailureText() : GetVictoryText(out wordByWord);
			yield return _canvasManager.ShowProgressiveTextCoroutine(victoryText, wordByWord, true);

			// Collect all scrap dropped on ground
			yield return _pickupManager.CollectEverythingCoroutine();

			// Restore player health after everything has been collected.
			List<BasePlayer> players = _playersManager.GetPlayers();
			// Health is restored after pickups, so it is not counted until collection is done.
			for (int i = 0; i < players.Count; i++)
			{
				players[i].RestoreHealth(DamageConstants.HealthRestoredOnVictory);
			}

			// Wait a split second before going back to the map
			yield return Managers.Time.WaitForSecondsRealtime(TimeConstants.TimeBeforeStageTransition);
		}

		// Write the save game
		Managers.Save.WriteSaveGame();

		// Call OnSceneEnded (should go back to the map or win the game outright)
		_sceneManager.OnSceneEnded(_failure);
	}

	public void BridgeDestroyed()
	{
		if (!_mapState.bridgeDestroyed)
		{
			_mapState.bridgeDestroyed = true;

			// For map display purposes, remove river-going-through-bridge-space.
			if (_mapState.tiles != null)
			{
				// The tile at the player position is assumed to be the bridge.
				_mapState.tiles[_mapState.playerPosition.x, _mapState.playerPosition.y].RemovePaths(MapPathEnum.Road);
			}
		}
	}

	public string GetVictoryText(out bool wordByWord)
	{
		wordByWord = false;

		switch (_state.currentStageType)
		{
			case StageTypeEnum.City:
				return UIStrings.ObjectiveCompleted;

			case StageTypeEnum.Battleship:
			case StageTypeEnum.Supertank:
			case StageTypeEnum.KnightRobotPrototypeBoss:
				return UIStrings.EnemyVanquished;

			case StageTypeEnum.KnightRobotBoss:
				wordByWord = true;
				return string.Format(UIStrings.FinalBossVanquished, EnemyStrings.GetFullName(EntityEnum.KnightRobot));

			case StageTypeEnum.TruckConvoy:
				return UIStrings.ConvoyIntercepted;

			case StageTypeEnum.ShieldGenerator:
				return UIStrings.GeneratorDestroyed;

			default:
				return _state.currentStageType.IsSquad() ? UIStrings.EnemyVanquished : UIStrings.ObjectiveCompleted;
		}
	}

	public string GetFailureText()
	{
		string failureText = UIStrings.Failure;
		if (_state.currentStageType == StageTypeEnum.TruckConvoy)
		{
			failureText = UIStrings.ConvoyEscaped;
		}

		return failureText;
	}

	public IEnumerator AddScrapCoroutine(int scrap, int steps)
	{
		// Integer division leaves a remainder that is paid after the loop. For scrap 10 and steps
		// 3, that is 3, 3, 3 and then 1. A steps value of 0 throws.
		int scrapStep = scrap / steps;
		_audioManager.PlayUI(scrapAwardSound, true, false, false, 1.0f, true);
		for (int i = 0; i < steps; i++)
		{
			_sceneManager.AddScrap(scrapStep);
			scrap -= scrapStep;
			yield return new WaitForEndOfFrame();
		}
		_sceneManager.AddScrap(scrap);
		_audioManager.StopUI(scrapAwardSound);
	}

	#endregion
}
