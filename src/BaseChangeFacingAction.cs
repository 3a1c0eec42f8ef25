/// <summary>
/// Turns the form around when the subclass's ShouldFlip says so, and only while the form can move.
/// The action ends at once unless the form is in the Flipping state, in which case it ends when
/// Flipping is turned off.
/// </summary>
public abstract class BaseChangeFacingAction : BaseAction
{
    protected abstract bool ShouldFlip();

    public override bool ShouldPerform()
    {
		return base.ShouldPerform() && _form.CanMove();
    }

	public override void Perform()
	{
		base.Perform();
        if (ShouldFlip())
        {
            _form.Flip(false);
        }
        if (!_form.IsState(PhysicalStateEnum.Flipping))
        {
            OnEnded(false);
        }
	}

    protected override void OnStateChanged(PhysicalStateEnum state, bool enable)
    {
        base.OnStateChanged(state, enable);
        if (_isPerformingNow && state == PhysicalStateEnum.Flipping && !enable)
        {
            OnEnded(false);
        }
    }
}
