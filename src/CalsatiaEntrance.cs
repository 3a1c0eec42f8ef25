/*
 * Runs a player's drop-in entrance as a coroutine: after a delay staggered by player order, the
 * form is held in the Intro and Ingravid states, made kinematic and moved from a point up and to
 * the left of the given position down to ground height near it over MidairDuration, then released
 * with a landing impact and a rightward push. SetInterpolatedPosition is the per-frame callback of
 * that move, and it re-reads the ground height on every call.
 */
using System.Collections;
using UnityEngine;

public class CalsatiaEntrance : SafeBehaviour, IPlayerEntrance
{
	public AudioClip dropSound;
	public AudioClip landingSound;
	private const float MidairDuration = 0.8f;

	private GameState _gameState;
	private ActionSceneManager _sceneManager;
	private PlayerForm _playerForm;
	private PlayerEntity _entity;
	private Vector2 _startPosition;
	private Vector2 _endPosition;

	private static readonly Vector2 EntranceStartOffset = new Vector2(-50f, 50f);
	private static readonly Vector2 EntranceEndOffset = new Vector2(-4f, 0f);
	private static readonly Vector2 EntranceEndVelocity = new Vector2(20f, -100f);

	protected override void Initialize()
	{
		base.Initialize();
		_gameState = Managers.GameState;
		_sceneManager = Managers.ActionScene;
		_playerForm = GetComponentInParent<PlayerForm>();
		_entity = _playerForm.GetPlayerEntity();
	}

	public IEnumerator EntranceCoroutine(Vector2 position)
	{
		// Wait one frame before Initialize() to give the indicator chance to start playing
		yield return new WaitForEndOfFrame();

		EnsureInitialized();
		int remainingPlayers = Managers.GameState.GetPlayerCount(false);
		// Players with a higher order go earlier: with 4 players, order 0 gives index 3 and waits
		// 0.75 s, while order 3 gives index 0 and waits only the extra debug delay.
		int orderIndex = remainingPlayers - (1 + _gameState.GetPlayerOrder(_entity.GetPlayerState().playerSlot));
		float orderInterval = 1f / remainingPlayers;
		float orderDelay = orderIndex * orderInterval;
		yield return new WaitForSeconds(orderDelay + Managers.Debug.GetCalsatiaIntroDelay());

		_playerForm.SetState(PhysicalStateEnum.Intro, true);
		_playerForm.SetState(PhysicalStateEnum.Ingravid, true);
		_playerForm.SetKinematic(true);
		_startPosition = position + EntranceStartOffset;
		// Only x is fixed here; y is replaced on each frame in SetInterpolatedPosition, so the
		// target follows the ground at that x.
		_endPosition = new Vector2(position.x + GetOffset().x, 0f);
		_playerForm.SetPosition(_startPosition);
		_playerForm.Spawn(SpawnCauseEnum.Player_CalsatiaEntrance);
		_playerForm.EnableGroundable(false);
		Managers.Audio.Play(dropSound, _playerForm.gameObject, false, true, 1f, false, false, false, true);

		yield return TimeUtils.TransitionCoroutine_Frame(SetInterpolatedPosition, MidairDuration);

		Managers.Audio.Stop(dropSound, _playerForm.gameObject);
		Managers.Audio.Play(landingSound, _playerForm.gameObject);
		_playerForm.SetState(PhysicalStateEnum.Intro, false);
		_playerForm.SetState(PhysicalStateEnum.Ingravid, false);
		_playerForm.SetKinematic(false);
		_playerForm.EnableGroundable(true);
		// The downward end speed is passed as a positive impact of 100, and only the horizontal 20
		// is kept as velocity.
		_playerForm.LandOnGround(-EntranceEndVelocity.y);
		_playerForm.SetVelocity(new Vector2(EntranceEndVelocity.x, 0f), HitStopInteractionEnum.ApplyAfterHitStop);
	}

	private void SetInterpolatedPosition(float factor)
	{
		_endPosition.y = _sceneManager.GetBaseSpawnHeight(MobilityType.Ground, _endPosition.x) + GetOffset().y;
		Vector2 interpolated = Vector2.Lerp(_startPosition, _endPosition, factor);
		_playerForm.SetPosition(interpolated);
	}

	private Vector2 GetOffset()
	{
		return EntranceEndOffset + _entity.GetSpawnOffset();
	}
}
