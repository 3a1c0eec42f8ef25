/*
 * Lightning bolt shot leftward from a destroyed stage. It is held to a narrow band around the
 * map's middle row and stops once past the shield's column.
 */
using UnityEngine;

public class StageToShieldLightning : ElectricitySprite {

	private const float LightningMargin = 5;

	private float _minY;
	private float _maxY;
	private float _shieldX;

	public void Shoot(Vector2 origin) {
		MapState mapState = Managers.MapState;
		SetPosition(origin);
		float center = MapUtils.MapToSceneY(Managers.MapState.mapHeight / 2);
		// The band spans 5 scene units either side of the middle row's scene Y.
		_minY = center - LightningMargin;
		_maxY = center + LightningMargin;
		_shieldX = MapUtils.MapToSceneX(mapState.shieldX);
		Initialize(Vector2.left);
	}

	protected override Direction GetNextDirection() {
		Direction direction;
		if (_segmentPosition.y > _maxY) {
			// Above the band the bolt steers down: DownBack if already heading Back, otherwise
			// straight Back. Below the band the same happens mirrored, then base behaviour resumes
			// inside it.
			direction = _direction == Direction.Back ? Direction.DownBack : Direction.Back;
		} else if (_segmentPosition.y < _minY) {
			direction = _direction == Direction.Back ? Direction.UpBack : Direction.Back;
		} else {
			direction = base.GetNextDirection();
		}
		return direction;
	}

	protected override bool ShouldStop() {
		return _segmentPosition.x < _shieldX;
	}
}
