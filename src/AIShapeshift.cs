using System.Linq;
using UnityEngine;

public class AIShapeshift : SafeBehaviour {
	public RelativePositionEnum[] shapeshiftIfTargetPosition;
	public bool isPreferredUnderwaterForm;

	private Form _form;
	private ActorEntity _entity;
	private AITargeting _targeting;
	private AIGun[] _guns;

	protected override void Initialize() {
		base.Initialize();
		_form = GetComponent<Form>();
		_targeting = _form.GetComponent<AITargeting>();
		_entity = _form.GetEntity();
		_guns = _form.GetComponentsInChildren<AIGun>();
	}

	private void FixedUpdate() {
		if (_entity.CanShapeshift() && WantsToShapeshift()) {
			_entity.ShapeshiftNext();
		}
	}

	private bool WantsToShapeshift() {
		bool wantsToShapeshift;
		// More than half submerged, the choice depends only on whether this is the preferred
		// underwater form.
		if (_form.GetSubmersion() > PhysicsConstants.SubmersionLimit_Underwater) {
			wantsToShapeshift = !isPreferredUnderwaterForm;
		} else if (!_targeting.HasEnemyTarget()) {
			wantsToShapeshift = false;
		} else {
			RelativePositionEnum relativePosition = DirectionUtils.GetRelativePosition(_targeting.GetDistanceToTarget());
			wantsToShapeshift = shapeshiftIfTargetPosition.Contains(relativePosition);

			// If we are mid-shot, we should not shapeshift even if we *should* (can't abort shooting animations)
			for (int i = 0; i < _guns.Length && wantsToShapeshift; i++) {
				wantsToShapeshift &= !_guns[i].IsShooting();
			}
		}
		return wantsToShapeshift;
	}
}
