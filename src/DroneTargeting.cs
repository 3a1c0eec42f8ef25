public class DroneTargeting : AITargeting {
	private DroneEntity _drone;

	protected override void Initialize() {
		base.Initialize();
		_drone = GetComponentInParent<DroneEntity>();
	}

	protected override float GetRetrackInterval() {
		// May run before Initialize through the base class, so initialization is forced first.
		EnsureInitialized();
		// A zero interval while docking retracks the dock every physics step.
		return !_drone.IsDocking() ? base.GetRetrackInterval() : 0;
	}

	protected override float GetReactionDelay() {
		// While docking the drone follows the dock's current position, not a delayed one.
		return !_drone.IsDocking() ? base.GetReactionDelay() : 0;
	}
}
