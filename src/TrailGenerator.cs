using UnityEngine;

/// <summary>
/// Creates a trail that follows the object.
/// </summary>
public class TrailGenerator : SafeBehaviour {
  public Trail trailPrefab;

  Trail _trail;

  void OnEnable() {
    // A fresh trail is taken from the pool on every enable. The trail removes itself after
    // EndTrail.
    _trail = Managers.Pool.PopFromPool(trailPrefab);
    _trail.StartTrail(this);
  }

  void OnDisable() {
    _trail.EndTrail(this);
    _trail = null;
  }
}
