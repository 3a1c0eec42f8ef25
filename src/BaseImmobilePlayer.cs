/// <summary>
/// Base for players that stay put and move back to their slot's spawn position whenever another
/// player is created, because slot spacing depends on the highest slot in use.
/// </summary>
public abstract class BaseImmobilePlayer : BasePlayer
{
	protected void OnEnable()
	{
		Managers.Event.onPlayerCreated += this.OnAnyPlayerCreated;
	}

	protected virtual void OnDisable()
	{
		if (GameFlowManager.IsSceneClosing())
		{
			return;
		}
		Managers.Event.onPlayerCreated -= this.OnAnyPlayerCreated;
	}

	private void OnAnyPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
	{
		if (player != this)
		{
			this.SetPosition(this.GetPlayerSpawnPosition(this._playerState.playerSlot));
		}
	}
}
