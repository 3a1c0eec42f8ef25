using UnityEngine;

/// <summary>
/// Simple class that fades from one color to another over time.
/// </summary>
public class TimeColorizer : SafeBehaviour {
  public Color startColor = Colors.DarkRed;
  public Color endColor = Colors.White;

  public float duration;
  public float noise;

  float _startTime;
  float _offset;

  void OnEnable() {
    _startTime = Time.time;
    // Random offset so instances are not in lockstep. It is added to normalised progress, not
    // seconds.
    _offset = RandomUtils.Noise(noise, false);
  }

  void Update() {
    // Example: duration 2, 1 s elapsed and offset 0.1 give progress 0.6. The cap then holds the
    // end colour.
    float progress = ((Time.time - _startTime) / duration) + _offset;
    progress = progress.Cap(0, 1);
    _renderer.color = Color.Lerp(startColor, endColor, progress);
  }
}
