/*
 * Keeps a TrailRenderer hidden for a start delay, then moves it to the generator every frame until
 * the trail is ended. It then waits a removal delay and returns to the pool.
 */
using UnityEngine;
using System.Collections;

public class Trail_TrailRenderer : Trail {
  public float startTrailDelay;
  public float removeTrailDelay;

  bool _isTrailActive;
  TrailRenderer _trailRenderer;

  protected override void Initialize() {
    base.Initialize();
    _trailRenderer = GetComponent<TrailRenderer>();
  }

  public override void StartTrail(TrailGenerator generator) {
    _isTrailActive = true;
    StartCoroutine(TrailCoroutine(generator));
  }

  public override void EndTrail(TrailGenerator generator) {
    _isTrailActive = false;
  }

  IEnumerator TrailCoroutine(TrailGenerator generator) {
    _trailRenderer.enabled = false;
    yield return new WaitForSeconds(startTrailDelay);
    transform.position = generator.transform.position;
    _trailRenderer.enabled = true;
    // Clearing right after the jump drops any points left from earlier use or from the move, so
    // the trail starts at the generator.
    _trailRenderer.Clear();
    while (_isTrailActive) {
      transform.position = generator.transform.position;
      yield return new WaitForEndOfFrame();
    }
    yield return new WaitForSeconds(removeTrailDelay);
    Remove(RemoveReasonEnum.TimeOut);
  }
}
