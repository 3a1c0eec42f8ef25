/*
 * When triggered, drops the stage type fixed at construction onto the map.
 */
using System.Collections;

public class PlanetEvent_OrbitDrop : PlanetEvent {

	StageTypeEnum _stage;

	public PlanetEvent_OrbitDrop (StageTypeEnum stage) {
		_stage = stage;
	}

	public override IEnumerator TriggerCoroutine() {
		yield return _mapScene.SpawnStageCoroutine(_stage, false);
	}
}
