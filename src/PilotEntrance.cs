/*
 * Entrance that spawns the player form at the given position and keeps it in the Intro state for
 * EntranceDuration, two seconds, before releasing it.
 */
using System.Collections;
using UnityEngine;

public class PilotEntrance : SafeBehaviour, IPlayerEntrance
{
	private const float EntranceDuration = 2f;

	private PlayerForm _playerForm;

	protected override void Initialize()
	{
		base.Initialize();
		_playerForm = GetComponentInParent<PlayerForm>();
	}

	public IEnumerator EntranceCoroutine(Vector2 position)
	{
		EnsureInitialized();
		_playerForm.SetPosition(position);
		_playerForm.Spawn(SpawnCauseEnum.Player_PilotEntrance);
		_playerForm.SetState(PhysicalStateEnum.Intro, true);
		yield return new WaitForSeconds(EntranceDuration);
		_playerForm.SetState(PhysicalStateEnum.Intro, false);
	}
}
