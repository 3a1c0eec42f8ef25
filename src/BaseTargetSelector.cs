using System;

public abstract class BaseTargetSelector : SafeBehaviour, ITargetSelector, IComparable<ITargetSelector> {
	public int priority;

	protected AIForm _form;
	protected AIEntity _entity;
	protected AITargeting _targeting;
	protected AIMovement _movement;

	public abstract bool Retarget();

	protected override void Initialize() {
		base.Initialize();
		_form = GetComponent<AIForm>();
		_entity = (AIEntity)_form.GetEntity();
		_targeting = GetComponent<AITargeting>(false);
		_movement = GetComponent<AIMovement>(false);
	}

	public int GetPriority() {
		return priority;
	}

	/// <summary>
	/// Ascending priority order; subtraction can overflow for priorities near the int limits.
	/// </summary>
	public int CompareTo(ITargetSelector other) {
		return priority - other.GetPriority();
	}
}
