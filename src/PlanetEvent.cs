/*
 * Base for events on the planetary resistance bar. Each event carries a resistance threshold and
 * can trigger once the map's current resistance falls to it. Events sort so that higher thresholds
 * come first.
 */
using System.Collections;
using System;
using UnityEngine;

public abstract class PlanetEvent : IComparable {

	public PlanetEventDefinition definition;
	public int resistancePoints;

	protected MapSceneManager _mapScene;

	public PlanetEvent() {
		_mapScene = Managers.MapScene;
	}

	public float GetBarPosition() {
		return Managers.PlanetaryResistance.PointsToResistanceFactor(resistancePoints) - 0.5f;
	}

	public virtual bool CanTrigger(MapState mapState) {
		// Due when current points are at or below this event's threshold.
		return mapState.currentResistancePoints <= resistancePoints;
	}

	public abstract IEnumerator TriggerCoroutine();

	public virtual Sprite GetIcon() {
		return definition.barIcon;
	}

	public int CompareTo(object obj) {
		int result = 0;
		PlanetEvent otherPlanetEvent = obj as PlanetEvent;
		if (otherPlanetEvent != null) {
			// Orders by descending resistancePoints and breaks ties by ascending definition type
			// value; a non-PlanetEvent argument compares as equal.
			result = otherPlanetEvent.resistancePoints - resistancePoints;
			if (result == 0) {
				result = ((int)(definition.type)) - ((int)(otherPlanetEvent.definition.type));
			}
		}
		return result;
	}
}
