/*
 * A pickup that flies to the planetary resistance bar tip and removes one resistance point on
 * arrival. Its flight speed is taken from its distance to the bar.
 */
using UnityEngine;

public class PlanetaryResistanceTraveler : BasePickupTraveler
{
	private static readonly FloatConverter DistanceToSpeed = new FloatConverter
		(
			3f, 20f,
			20f, 80f
		);

	private PlanetaryResistanceManager _planetaryResistanceManager;

	protected override void Initialize()
	{
		base.Initialize();
		_planetaryResistanceManager = Managers.PlanetaryResistance;
	}

	protected override void AddToMeter()
	{
		// Each traveler that reaches the bar depletes exactly one point.
		_planetaryResistanceManager.DepletePoint();
	}

	public override Vector2 GetMeterPosition()
	{
		return _planetaryResistanceManager.GetBarTipPosition();
	}

	public override float GetPickupSpeed(float distanceToMeter)
	{
		return DistanceToSpeed.Convert(distanceToMeter);
	}
}
