using UnityEngine;

public class DroneMovement : AIMovement {
	public Vector2 dockingAcceleration;
	public Vector2 dockingMaxVelocity;

	private DroneEntity _drone;

	protected override void Initialize() {
		base.Initialize();
		_drone = GetComponentInParent<DroneEntity>();
	}

	public override Vector2 GetAcceleration() {
		// While docking the drone uses its own acceleration and speed cap.
		return _drone.IsDocking() ? dockingAcceleration : base.GetAcceleration();
	}

	public override Vector2 GetMaxVelocity() {
		return _drone.IsDocking() ? dockingMaxVelocity : base.GetMaxVelocity();
	}
}
