using UnityEngine;
public class DockTargetSelector : BaseTargetSelector {
	/// <summary>
	/// Offset from the dock while undocking; the drone also faces away from it.
	/// </summary>
	private Vector2 UndockDistance = new Vector2(2f, 2f);
	private DroneEntity _drone;
	private ITarget _dock;

	public void Initialize(DroneEntity drone, ITarget dock) {
		_drone = drone;
		_dock = dock;
	}

	public override bool Retarget() {
		bool targetSet = false;
		switch (_drone.GetDockState()) {
		case DroneEntity.DockStateEnum.Undocking:
			_targeting.SetTarget(_dock, UndockDistance, true, true);
			targetSet = true;
			break;
		case DroneEntity.DockStateEnum.Docking:
			// Docking aims at the dock centre with no offset.
			_targeting.SetTarget(_dock, Vector2.zero, true);
			targetSet = true;
			break;
		}

		// Returns false in other dock states so lower-ranked selectors may act.
		return targetSet;
	}
}
