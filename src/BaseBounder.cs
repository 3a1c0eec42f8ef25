/*
 * Abstract base for components that report an area as Bounds through GetBounds.
 */
using UnityEngine;

public abstract class BaseBounder : SafeBehaviour
{
	public abstract Bounds GetBounds();
}
