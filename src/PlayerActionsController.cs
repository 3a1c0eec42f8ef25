/// <summary>
/// Binds a player form's actions to its parent form and player entity, ranked at normal-attack
/// priority.
/// </summary>
public class PlayerActionsController : BaseActionsController, IActorControlComponent
{
	protected PlayerForm _playerForm;
	protected PlayerEntity _entity;

	protected override void Initialize()
	{
		base.Initialize();
		_playerForm = GetComponentInParent<PlayerForm>();
		_entity = _playerForm.GetPlayerEntity();
	}

	public int GetPriority()
	{
		return GameConstants.NormalAttackPriority;
	}
}
