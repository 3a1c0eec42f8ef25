/*
 * Runs player movement on the map. ProcessMovement lets one player act, and MapMovementCoroutine
 * plays out one or more turns; in each turn the enemy stages step first and then every player
 * sprite tweens toward its position. Movement is locked from construction until
 * LockMovement(false). The coroutine also locks it for the whole animation and unlocks it only
 * when no stage entry follows. _lastMovementTime links the two: for a short window after a move,
 * only the current leader may start the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapMovement
{
	/// <summary>
	/// Seconds after a move ends during which only the leader can start moving.
	/// </summary>
	private const float LeadershipDuration = 0.2f;

	private MapSceneManager _sceneManager;
	private MapRenderer _mapRenderer;
	private MapState _mapState;
	private MapPlayersManager _mapPlayersManager;
	private float _speed, _abridgedSpeed, _fleeingConvoySpeed;
	private float _lastMovementTime;
	private bool _lockMovement = true;

	#region Init
	public MapMovement (MapSceneManager mapScene) {
		_sceneManager = mapScene;
		_mapRenderer = mapScene.mapRenderer;
		_mapState = Managers.MapState;
		_mapPlayersManager = (MapPlayersManager)Managers.Players;
		// Base speeds of 4, 5 and 6 pass through the debug override. Because a tween advances by
		// deltaTime times speed, a normal turn lasts about 0.25 s, a multi-turn step 0.2 s, and a
		// convoy step 1/6 s.
		_speed = Managers.Debug.OverrideMapMovementSpeed(4);
		_abridgedSpeed = Managers.Debug.OverrideMapMovementSpeed(5);
		_fleeingConvoySpeed = Managers.Debug.OverrideMapMovementSpeed(6);
	}

	public void LockMovement (bool lockMovement=true) {
		this._lockMovement = lockMovement;
	}
	#endregion

	#region Player movement
	public void ProcessMovement () {
		if (CanPlayersMove()) {
			bool consumed = false;
			List<MapPlayer> players = _mapPlayersManager.GetMapPlayers();
			// The first eligible player whose ProcessMovement reports consumed input ends the
			// loop, so at most one player moves per call.
			for (int p = 0; p < players.Count && !consumed; p++) {
				if (CanBeLeader(players[p])) {
					consumed = players[p].ProcessMovement();
				}
			}
		}
	}
	
	public bool CanPlayersMove () {
		bool playersMove = !_lockMovement && _sceneManager.GetPlayState().Equals(PlayStateEnum.Playing);
		if (playersMove) {

			bool anyAlive = false;
			bool anyBusy = false;
			List<MapPlayer> players = _mapPlayersManager.GetMapPlayers();
			// The loop can stop at a busy player before seeing a living one later, but the result
			// is false either way.
			for (int p = 0; p < players.Count && !anyBusy; p++) {
				anyAlive = anyAlive || players[p].GetHealth() > 0;
				anyBusy = anyBusy || players[p].IsBusy();
			}
			playersMove = anyAlive && !anyBusy;
		}
		return playersMove;
	}
	private bool CanBeLeader (MapPlayer player) {
		bool can = player.GetHealth() > 0;
		if (can) {
			// Dead players never lead, and the leader is always allowed. Any other player waits
			// until 0.2 s after the last move: with the last move at 10.0, a call at 10.1 is
			// refused and one at 10.25 is accepted.
			can = _mapPlayersManager.GetLeader() == player || Time.time > _lastMovementTime + LeadershipDuration;
		}
		return can;
	}
	#endregion
	
	#region Movement Stepping
	public IEnumerator MapMovementCoroutine (int turns, Vector2i playerOrigin, MapMovementCauseEnum cause) {
		// A non-positive count is logged and played as a single turn.
		if (turns <= 0) {
			Log.Err("Animating " + turns + " turns; this isn't supported.");
			turns = 1;
		}

		LockMovement();
		_sceneManager.UpdateStageEnterPrompt();

		// Init movement
		List<MapPlayer> players = new List<MapPlayer>();
		// The players are copied into a local list, so the same sprites receive InitMovement,
		// every frame and EndMovement even if the manager's list changes meanwhile.
		players.AddRange(_mapPlayersManager.GetMapPlayers());
		for (int p = 0; p < players.Count; p++) {
			// Each sprite tweens from where it stands to the scene position of its player's map
			// position, spread across all the turns.
			players[p].GetMapSprite().InitMovement(MapUtils.MapToScenePosition(players[p].GetMapPosition()));
		}
		
		// Move enemies and players one by one
		for (int turn = 0; turn < turns; turn++) {
			EnemyTurn(playerOrigin);
			// Enemies step before each animated turn, and the yield waits for the nested turn
			// coroutine to finish.
			yield return AnimateTurnCoroutine(players, turn, turns);
			_sceneManager.OnTurnEnded();
		}

		UpdateAwareness();
		for (int p = 0; p < players.Count; p++) {
			players[p].GetMapSprite().EndMovement();
			MapTileInfo ti = _mapState.GetTile(players[p].GetMapPosition());
			// Lava hurts once at the end of the whole movement, not per turn, and never on a road
			// tile or when returning to the map.
			if (ti.terrain.Equals(TerrainEnum.Lava) && !ti.HasPath(MapPathEnum.Road) && !cause.Equals(MapMovementCauseEnum.ReturnToMap)) {
				DamageUtils.FactionHurt(FactionEnum.Environment, players[p], DamageConstants.LavaStepDamage, Vector2.zero, true, true, true);
			}
		}

		this._lastMovementTime = Time.time;

		if (_mapState.WholePlanetShielded()) {
			_mapPlayersManager.InstantKillAllPlayers();
		}

		// If CheckStageEntry(false) returns true, movement stays locked.
		if (!_sceneManager.CheckStageEntry(false)) {
			LockMovement(false);
			_sceneManager.UpdateStageEnterPrompt();
		}
	}
	private void EnemyTurn (Vector2i playerOrigin) {
		Vector2i playerPosition = _mapState.playerPosition;
		List<MapStage> stagesToRemove = new List<MapStage>();
		// Stages to remove are gathered first so the stage list is not changed while it is being
		// iterated.
		for (int i = 0; i < _mapState.stages.Count; i++) {
			MapStage stage = _mapState.stages[i];
			if (stage.IsActiveState()) {
				stage.Step(_sceneManager.GetAStar(), playerOrigin, playerPosition);
			}
			if (stage.ShouldRemove()) {
				stagesToRemove.Add(stage);
			}
		}

		// Removing resolved/dead stages
		for (int i = stagesToRemove.Count - 1; i >= 0; i--) {
			_mapRenderer.RemoveSprite(stagesToRemove[i]);
			_mapState.stages.Remove(stagesToRemove[i]);
		}
	}
	private IEnumerator AnimateTurnCoroutine (List<MapPlayer> players, int currentTurn, int totalTurns) {
		_mapRenderer.StartMovement();
		float adjustedMovementSpeed = totalTurns > 1 ? _abridgedSpeed : _speed;
		// The factor starts at one frame's worth of progress. The final call with 1 lands exactly
		// on the destination even when the last frame overshoots: at speed 4 and 60 fps each frame
		// adds about 0.067, so a turn takes about 15 frames.
		float factor = Time.deltaTime * adjustedMovementSpeed;
		while (factor < 1) {
			AnimateFrame(factor, players, currentTurn, totalTurns);
			yield return new WaitForEndOfFrame();
			factor += Time.deltaTime * adjustedMovementSpeed;
		}
		AnimateFrame(1, players, currentTurn, totalTurns);
		_mapRenderer.EndMovement();
		_mapState.elapsedTurns++;
		_sceneManager.UpdateLight();
	}
	private void AnimateFrame (float factor, List<MapPlayer> players, int currentTurn, int totalTurns) {
		for (int i = 0; i < players.Count; i++) {
			// Player sprites interpolate over the whole move while the renderer gets the factor
			// for this turn only. With 3 turns, turn index 1 at factor 0.5 places players at
			// (1+0.5)/3 = 0.5 of their path.
			players[i].GetMapSprite().MovementFrame((currentTurn + factor) / totalTurns);
		}
		_mapRenderer.MovementStepFrame(factor);
	}
	#endregion

	#region Convoy fleeing
	public IEnumerator ConvoyFleeCoroutine (MapStage stage) {
		MapActorSprite stageSprite = (MapActorSprite)_mapRenderer.GetMapSprite(stage);
		// The convoy flees for twenty steps and then returns to the Normal state.
		for (int i = 0; i < 20; i++) {
			yield return ConvoyFleeStepCoroutine(stage, stageSprite);
		}
		stage.state = StageStateEnum.Normal;
	}
	public IEnumerator ConvoyFleeStepCoroutine (MapStage stage, MapActorSprite stageSprite) {
		Vector2i origin = stage.position;
		// The player's position is passed as both of the stage's targets. The sprite animates only
		// when the step actually moved the stage.
		stage.Step(_sceneManager.GetAStar(), _mapState.playerPosition, _mapState.playerPosition);
		if (origin != stage.position) {
			stageSprite.InitMovement(MapUtils.MapToScenePosition(stage.position));
			yield return TimeUtils.TransitionCoroutine_Frame(stageSprite.MovementFrame, 1 / _fleeingConvoySpeed);
			stageSprite.EndMovement();
		}
		// isMoving is cleared whether or not the stage moved.
		stage.isMoving = false;
	}
	#endregion

	#region Awareness
	private void UpdateAwareness () {
		for (int i = 0; i < _mapState.stages.Count; i++) {
			_mapState.stages[i].UpdatePlayerAwareness();
		}
		_mapRenderer.UpdateAwarenessIndicators();
	}
	#endregion
}
