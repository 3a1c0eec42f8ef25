/// <summary>
/// Animated action that starts whenever the guard should be raised, ignoring cooldown.
/// </summary>
public class GuardUpAction : SimpleAnimatedAction
{
	public Guard guard;

	public override bool ShouldPerform()
	{
		return guard.ShouldRaiseGuard();
	}
}
