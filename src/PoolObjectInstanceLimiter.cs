/*
 * Holds only an inspector-set maximum instance count, with no logic here.
 */
using UnityEngine;

public class PoolObjectInstanceLimiter : SafeBehaviour
{
	public int maxInstances;
}
