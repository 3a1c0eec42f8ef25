/*
 * Serializable settings for one planet event type: bar icon, default resistance percentage and
 * per-tier percentage overrides.
 */
using System;
using UnityEngine;

[Serializable]
public class PlanetEventDefinition {
	public PlanetEventEnum type;
	public Sprite barIcon;
	[Range(0, 1)]
	public float resistancePercentage;
	[ArrayElementTitle("tier")]
	public PlanetTierResistanceOverride[] percentageOverrides;

	public float GetResistancePercentage(int planetTier) {
		float percentage = resistancePercentage;
		// Scans every override without stopping, so with duplicate tiers the last match wins; with
		// no match the default stays.
		for (int p = 0; p < percentageOverrides.Length; p++) {
			if (percentageOverrides[p].tier == planetTier) {
				percentage = percentageOverrides[p].percentage;
			}
		}
		return percentage;
	}

	[Serializable]
	public class PlanetTierResistanceOverride {
		public int tier;
		[Range(0, 1)]
		public float percentage;
	}
}
