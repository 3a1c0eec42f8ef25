/*
 * Each trigger spawns the next queued reinforcement; once the queue is empty it spawns the exit
 * spaceship instead. The icon previews whichever comes next.
 */
using System.Collections;
using UnityEngine;

public class PlanetEvent_Exit : PlanetEvent {

	public override IEnumerator TriggerCoroutine() {
		if (Managers.MapState.remainingReinforcements.Count == 0) {
			yield return _mapScene.SpawnStageCoroutine(StageTypeEnum.ExitSpaceship, false);
		} else {
			yield return _mapScene.SpawnStageCoroutine(Managers.MapState.remainingReinforcements.Dequeue(), true);
		}
	}

	public override Sprite GetIcon() {
		Sprite icon = base.GetIcon();
		var remainingReinforcements = Managers.MapState.remainingReinforcements;
		if (remainingReinforcements.Count > 0) {
			// Peek leaves the queue intact; only TriggerCoroutine dequeues.
			icon = ((ActionStageInfo)Managers.StageInfo.GetStage(remainingReinforcements.Peek())).eventIcon;
		}

		return icon;
	}
}
