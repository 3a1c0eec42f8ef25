/*
 * Stretches a sprite between the generator's first recorded position and its current one on every
 * fixed step. Once the trail has ended, the sprite shrinks toward the final point, then returns
 * itself to the pool.
 */
using UnityEngine;
using System.Collections;

public class Trail_Sprite : Trail {
  public float trailDissipationTime = 2;

  Vector2 _startPosition;
  Vector2 _endPosition;

  Vector2 _trailStartPosition;
  Vector2 _trailEndPosition;

  bool _ended;

  public override void StartTrail(TrailGenerator generator) {
    _ended = false;
    StartCoroutine(TrailCoroutine(generator));
  }

  public override void EndTrail(TrailGenerator generator) {
    _ended = true;
  }

  IEnumerator TrailCoroutine(TrailGenerator generator) {
    WaitForFixedUpdate wait = new WaitForFixedUpdate();
    // Wait until the trail generator has finished positioning the trail object.
    yield return wait;
    _startPosition = generator.GetPosition();
    _trailStartPosition = _startPosition;

    // Only the end point follows the generator, until EndTrail sets the flag.
    while (!_ended) {
      _trailEndPosition = generator.GetPosition();
      UpdateTrail();
      yield return wait;
    }
    _endPosition = _trailEndPosition;

    float progress = 0;
    // The tail slides from start to end over trailDissipationTime seconds; at 2 seconds with a
    // 0.02 fixed step, that takes 100 steps.
    while (progress < 1) {
      _trailStartPosition = Vector2.Lerp(_startPosition, _endPosition, progress);
      UpdateTrail();
      yield return wait;
      progress += Time.fixedDeltaTime / trailDissipationTime;
    }
    Remove(RemoveReasonEnum.TimeOut);
  }

  void UpdateTrail() {
    Vector2 diff = _trailEndPosition - _trailStartPosition;
    float distance = diff.magnitude;
    // A trail one unit long or shorter is hidden. Otherwise the sprite is centred between the
    // points, rotated along their difference and widened to the distance.
    if (distance > 1) {
      _renderer.enabled = true;
      SetPosition((_trailStartPosition + _trailEndPosition) / 2);
      float angle = 90 - DirectionUtils.VectorToAngle360(diff);
      transform.SetRotation(angle);
      _renderer.size = new Vector2(distance, _renderer.size.y);
    } else {
      _renderer.enabled = false;
    }
  }
}
