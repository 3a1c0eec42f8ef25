/*
 * Passive module that rewrites a modulable value. Every entry whose changedValue matches adds its
 * summand and then multiplies by its factor, in array order.
 */
using UnityEngine;

public class AdjustValueModule : PassiveModule
{
	[ArrayElementTitle("changedValue")]
	public AdjustedValue[] adjustedValues;

	public override float AdjustValue(ModulableValueType valueType, float value)
	{
		for (int i = 0; i < adjustedValues.Length; ++i)
		{
			if (valueType == adjustedValues[i].changedValue)
			{
				// The add comes before the multiply: 10 with summand 2 and factor 1.5 gives 18,
				// and a second matching entry applies to 18.
				value += adjustedValues[i].summand;
				value *= adjustedValues[i].factor;
			}
		}
		return value;
	}

	[System.Serializable]
	public class AdjustedValue
	{
		public ModulableValueType changedValue;
		public float summand;
		public float factor = 1;
	}
}
