/*
 * A one-dimensional float range, set directly or from one axis of a Unity Bounds, with helpers to
 * grow it about its middle and to split it against another range.
 */
using UnityEngine;

public class Interval
{
    public float min;
    public float max;

	public Interval()
	{
	}

	public Interval(float min, float max)
	{
        Initialize(min, max);
	}

	public void Initialize(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public void Initialize(Bounds bounds, bool getY)
	{
		this.min = (getY ? bounds.min.y : bounds.min.x);
		this.max = (getY ? bounds.max.y : bounds.max.x);
	}

	public void Intersect(Interval other, Interval.CreateIntervalDelegate createInterval, float minRestSize, Vector2 normal)
	{
		// Reports through the delegate the parts of this interval that other leaves uncovered, if
		// longer than minRestSize, and then the overlap, flagged true. For this [0,10], other
		// [3,6] and minRestSize 1, the calls are (0,3,false), (6,10,false) and (3,6,true).
		if (other.min > this.min && other.min < this.max)
		{
			if (other.min - this.min > minRestSize)
			{
				createInterval(this.min, other.min, false, normal);
			}
		}

		if (other.max > this.min && other.max < this.max)
		{
			if (this.max - other.max > minRestSize)
			{
				createInterval(other.max, this.max, false, normal);
			}
		}

		// This call always happens. For disjoint ranges such as [0,2] and [5,8], it receives min 5
		// and max 2.
		createInterval(Mathf.Max(this.min, other.min), Mathf.Min(this.max, other.max), true, normal);
	}

	public void Grow(float amount)
	{
		this.min -= amount / 2.0f;
		this.max += amount / 2.0f;
	}

	public float GetMiddle()
	{
		return (this.min + this.max) / 2.0f;
	}

	public float GetLength()
    {
        return this.max - this.min;
    }

	public delegate void CreateIntervalDelegate(float min, float max, bool intersection, Vector2 normal);
}
