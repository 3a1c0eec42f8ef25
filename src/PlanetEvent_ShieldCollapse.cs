/*
 * Counts the world as conquered and runs the conquest sequence, but can trigger only once no
 * bosses remain.
 */
using System.Collections;

public class PlanetEvent_ShieldCollapse : PlanetEvent {

	public override IEnumerator TriggerCoroutine() {
		Managers.GameState.WorldsFullyConquered++;
		yield return _mapScene.WorldConqueredCoroutine(false);
	}

	public override bool CanTrigger(MapState mapState) {
		return base.CanTrigger(mapState) && !mapState.HasRemainingBosses();
	}
}
