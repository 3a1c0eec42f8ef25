/*
 * Random helpers built on UnityEngine.Random: ranges, vectors and points in bounds, signs, noise,
 * picks from arrays and lists, weighted and score-based picks, and non-repeating draws.
 * RangeNoRepeat keeps a shuffled pool of offsets per string tag in randomIntSets, so calls with
 * one tag draw each value once before any repeats; ResetRange and the reset flag rebuild a pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RandomUtils
{
	/// <summary>
	/// Random.value includes both 0 and 1, so min and max are both reachable.
	/// </summary>
	public static float Range(float min, float max, bool clamp = false)
	{
		float value = min + UnityEngine.Random.value * (max - min);
		if (clamp)
		{
			value = value.Clamp();
		}
		return value;
	}

	/// <summary>
	/// Integer range including max: 1..3 gives 1 plus floor(value × 3), one bucket each for 1, 2
	/// and 3.
	/// </summary>
	public static int Range(int min, int max)
	{
		return min + Mathf.FloorToInt(UnityEngine.Random.value * (max + 1 - min));
	}

	public static Vector2 RandomVector(Vector2 min, Vector2 max, bool clamp = false)
	{
		return new Vector2(Range(min.x, max.x, clamp), Range(min.y, max.y, clamp));
	}

	public static Vector2 RandomPosition(this Bounds bounds, bool clamp = false)
	{
		return RandomVector(bounds.min, bounds.max, clamp);
	}

	/// <summary>
	/// Starts at a random corner of the bounds, then slides one coordinate toward the centre line
	/// so the point lands on a random edge. With proportionalToEdgeLength a wider box slides x more
	/// often, putting more points on its longer top and bottom edges.
	/// </summary>
	public static Vector2 RandomEdgePosition(Bounds bounds, bool proportionalToEdgeLength = false)
	{
		Vector2 position = (Vector2)bounds.extents * new Vector2(Sign(), Sign());
		if (proportionalToEdgeLength ? (bounds.size.x * UnityEngine.Random.value > bounds.size.y * UnityEngine.Random.value) : Bool())
		{
			position.x *= UnityEngine.Random.value;
		}
		else
		{
			position.y *= UnityEngine.Random.value;
		}
		position += (Vector2)bounds.center;
		return position;
	}

	public static bool Bool()
	{
		return UnityEngine.Random.value < 0.5;
	}

	public static int Sign()
	{
		if (!Bool())
		{
			return 1;
		}
		return -1;
	}

	/// <summary>
	/// Integer UnityEngine.Random.Range excludes max, so this returns -maxNoise through maxNoise-1.
	/// </summary>
	public static int Noise(int maxNoise)
	{
		return UnityEngine.Random.Range(-maxNoise, maxNoise);
	}

	public static Vector2 Noise(Vector2 maxNoise, bool clamp = false)
	{
		return new Vector2(Noise(maxNoise.x, clamp), Noise(maxNoise.y, clamp));
	}

	public static float Noise(float maxNoise, bool clamp = false)
	{
		return Range(-maxNoise, maxNoise, clamp);
	}

	private static MyDictionary<string, RandomIntSet> randomIntSets = new MyDictionary<string, RandomIntSet>();

	/// <summary>
	/// Shuffled offsets 0..size-1; Pop takes from the end, and originalSize records the size the
	/// pool was built for.
	/// </summary>
	private class RandomIntSet : List<int>
	{
		public int originalSize;

		public RandomIntSet(int size) : base(size)
		{
			originalSize = size;
			for (int index = 0; index < size; index++)
			{
				Add(index);
			}
			Shuffle(this);
		}

		public int Pop()
		{
			int value = this[Count - 1];
			RemoveAt(Count - 1);
			return value;
		}
	}

	public static void ResetRange(int min, int max)
	{
		ResetRange(min.ToString() + "-" + max.ToString(), min, max);
	}

	public static void ResetRange(string tag, int min, int max)
	{
		randomIntSets[tag] = new RandomIntSet(max - min + 1);
	}

	public static int RangeNoRepeat(int min, int max, bool reset = false)
	{
		return RangeNoRepeat(min.ToString() + "-" + max.ToString(), min, max, reset);
	}

	/// <summary>
	/// Example: min 5, max 7 builds a pool of 0, 1, 2 shuffled, say [2, 0, 1]; calls return 6, 5,
	/// 7, then the empty pool is rebuilt. Only the size is compared, so the same tag with a shifted
	/// range of equal length keeps drawing from its existing pool.
	/// </summary>
	public static int RangeNoRepeat(string tag, int min, int max, bool reset = false)
	{
		if (min > max)
		{
			int swap = min;
			min = max;
			max = swap;
		}
		if (reset || !randomIntSets.ContainsKey(tag) || randomIntSets[tag].originalSize != (max - min + 1) || randomIntSets[tag].Count <= 0)
		{
			ResetRange(tag, min, max);
		}
		return min + randomIntSets[tag].Pop();
	}

	public static T RandomEnum<T>() where T : Enum
	{
		return RandomElement((T[])Enum.GetValues(typeof(T)));
	}

	/// <summary>
	/// An empty array gives default(T) instead of an index error.
	/// </summary>
	public static T RandomElement<T>(this T[] array)
	{
		T element = default(T);
		if (array.Length > 0)
		{
			element = array[UnityEngine.Random.Range(0, array.Length)];
		}
		return element;
	}

	public static T RandomElement<T>(this List<T> list)
	{
		T element = default(T);
		if (list.Count > 0)
		{
			element = list[UnityEngine.Random.Range(0, list.Count)];
		}
		return element;
	}

	/// <summary>
	/// Draws one flat index over all inner lists and walks them, subtracting each count: with sizes
	/// 2 and 3, index 3 skips the first list and returns element 1 of the second. Needs at least
	/// one element in total.
	/// </summary>
	public static T RandomElement<T>(this List<List<T>> metaList)
	{
		int length = 0;
		for (int i = 0; i < metaList.Count; i++)
		{
			length += metaList[i].Count;
		}
		int index = UnityEngine.Random.Range(0, length);
		int j = 0;
		while (j < metaList.Count)
		{
			if (index >= metaList[j].Count)
			{
				index -= metaList[j].Count;
				j++;
				continue;
			}
			break;
		}
		return metaList[j][index];
	}

	public static T RandomElementNoRepeat<T>(string tag, List<T> list, bool reset = false)
	{
		T element = default(T);
		if (list.Count > 0)
		{
			element = list[RangeNoRepeat(tag, 0, list.Count - 1, reset)];
		}
		return element;
	}

	public static T RandomElementNoRepeat<T>(string tag, T[] list, bool reset = false)
	{
		T element = default(T);
		if (list.Length > 0)
		{
			element = list[RangeNoRepeat(tag, 0, list.Length - 1, reset)];
		}
		return element;
	}

	/// <summary>
	/// Fisher–Yates: each slot i swaps with a random slot from i to the end, since Range excludes
	/// n.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		int n = list.Count;
		int k;
		T temporary;
		for (int i = 0; i < n; i++)
		{
			k = UnityEngine.Random.Range(i, n);
			temporary = list[i];
			list[i] = list[k];
			list[k] = temporary;
		}
	}

	/// <summary>
	/// Ties at the top score are picked evenly. The best score starts at 0, so elements scoring 0
	/// qualify, and if every score is negative none is kept and default(T) is returned.
	/// </summary>
	public static T PickRandomHighestScoring<T>(this List<T> elements, IScorer<T> scorer)
	{
		List<T> highestScore = new List<T>();
		int elementScore = 0;
		int highestElementScore = 0;
		for (int i = 0; i < elements.Count; i++)
		{
			elementScore = scorer.GetScore(elements[i]);
			if (elementScore > highestElementScore)
			{
				highestElementScore = elementScore;
				highestScore.Clear();
			}
			if (elementScore == highestElementScore)
			{
				highestScore.Add(elements[i]);
			}
		}
		return RandomElement(highestScore);
	}

	/// <summary>
	/// Returns an index with chance proportional to its weight, or -1 when the weights sum to 0 or
	/// less. Weights 1 and 3 give total 4; a draw of 2.5 passes 1, then reaches 4 and picks index
	/// 1.
	/// </summary>
	public static int RandomWeight(this List<float> weights)
	{
		int result = -1;
		float weightMax = 0;

		for (int i = 0; i < weights.Count; i++)
		{
			weightMax += weights[i];
		}

		if (weightMax > 0)
		{
			float randValue = Range(0f, weightMax, false);

			float weightNow = 0;
			for (int i = 0; i < weights.Count && result < 0; i++)
			{
				weightNow += weights[i];
				if (weightNow > randValue)
				{
					result = i;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Picks uniformly between two dates by converting them to OLE Automation day numbers and back.
	/// </summary>
	public static DateTime Date(DateTime minDate, DateTime maxDate)
	{
		return DateTime.FromOADate(Range((float)minDate.ToOADate(), (float)maxDate.ToOADate(), false));
	}
}
