/// <summary>
/// Runs the shared physics update from FixedUpdate so AI control steps at the fixed physics rate.
/// </summary>
public class AIActionsController : BaseActionsController {
	private void FixedUpdate() {
		DoPhysicsUpdate();
	}
}
