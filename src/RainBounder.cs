/*
 * Level bounds whose top and/or bottom edge can be moved to a height measured from the water level
 * when the scene has water, or from the ground level otherwise.
 */
using UnityEngine;

public class RainBounder : LevelBounder
{
	public bool adjustTop;
	public float topToGroundOffset;
	public float topToWaterOffset;
	
	public bool adjustBottom;
	public float bottomToGroundOffset;
	public float bottomToWaterOffset;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		bool hasWater = Managers.Fluid.HasWater();
		float ground = Managers.SceneComponents.GetGroundLevel(false, false);
		float water = Managers.Fluid.GetFluidLevel();

		if (adjustTop)
		{
			// Setting max leaves min in place, so the top and bottom adjustments are independent;
			// each uses its own water or ground offset.
			_bounds.max = new Vector2(_bounds.max.x, hasWater ? water + topToWaterOffset : ground + topToGroundOffset);
		}

		if (adjustBottom)
		{
			_bounds.min = new Vector2(_bounds.min.x, hasWater ? water + bottomToWaterOffset : ground + bottomToGroundOffset);
		}
	}
}
