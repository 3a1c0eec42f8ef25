/*
 * Combines two bounders: the x center and width come from xBounder, and the y center and height
 * come from yBounder.
 */
using UnityEngine;

public class CompositeBounder : BaseBounder
{
	public BaseBounder xBounder;
	public BaseBounder yBounder;

	public override Bounds GetBounds()
	{
		Bounds xBound = xBounder.GetBounds();
		Bounds yBound = yBounder.GetBounds();
		
		return new Bounds(new Vector3(xBound.center.x, yBound.center.y), new Vector3(xBound.size.x, yBound.size.y));
	}
}
