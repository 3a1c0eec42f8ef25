/// <summary>
/// Flips the form when the horizontal distance to the AI target points opposite its current facing.
/// </summary>
public class FaceTargetAction : BaseChangeFacingAction
{
	private AITargeting _aiTargeting;

    protected override void Initialize()
    {
		base.Initialize();
		_aiTargeting = GetComponentInParent<AITargeting>();
    }

    protected override bool ShouldFlip()
	{
		var sign = _aiTargeting.GetDistanceToTarget().x.Sign();
		return _form.IsFacingRight() ? sign < 0 : sign > 0;
	}

}
