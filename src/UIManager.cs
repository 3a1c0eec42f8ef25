/// <summary>
/// Keeps one UI scale for the whole screen, derived from the highest player slot in use and
/// recomputed whenever a player joins or leaves. Slot 0 gives SinglePlayer, slot 1 TwoPlayers, and
/// anything else ThreeOrFourPlayers, so a lone player in slot 2 still gets the smallest scale. The
/// change event is raised only when the scale actually differs.
/// </summary>
public class UIManager : BaseManager
{
	#region Member Variables

	/// Player UI scale, for displaying size-related issues.
	private PlayerUIScaleEnum _playerUIScale = PlayerUIScaleEnum.SinglePlayer;

	private GameState _gameState;

	#endregion

	#region BaseManager

	protected override void Initialize()
	{
		base.Initialize();

		_gameState = Managers.GameState;

		Managers.Event.onPlayerCreated += (BasePlayer _, SpawnCauseEnum __) => { UpdatePlayerUIScale(); };
		Managers.Event.onPlayerRemoved += (int _, RemoveReasonEnum __) => { UpdatePlayerUIScale(); };
	}

	#endregion

	#region Public Interface

	public void UpdatePlayerUIScale()
	{
		PlayerUIScaleEnum scale;

		switch (_gameState.GetHighestPlayerSlotInUse())
		{
			case 0:
				scale = PlayerUIScaleEnum.SinglePlayer;
				break;

			case 1:
				scale = PlayerUIScaleEnum.TwoPlayers;
				break;

			default:
				scale = PlayerUIScaleEnum.ThreeOrFourPlayers;
				break;

		}

		if (_playerUIScale != scale)
		{
			_playerUIScale = scale;

			Managers.Event.OnPlayerUIScaleChanged(scale);
		}
	}

	public PlayerUIScaleEnum GetPlayerUIScale()
	{
		return _playerUIScale;
	}

	#endregion
}
