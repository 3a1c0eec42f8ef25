/*
 * Fades the sprite to a translucent alpha while any player form overlaps its trigger, and back to
 * full alpha once none do. Overlaps are tracked in a list, so only the first entry and the last
 * exit change the target alpha.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Changes alpha of this object upon overlap with any PlayerForm instance.
/// </summary>
public class TranslucentIfTouched : SafeBehaviour {

  public float alphaChangeSpeed = 1;
  public float translucentAlpha = 0.5f;
  List<PlayerForm> _overlappingPlayers = new List<PlayerForm>();

  Coroutine _alphaChangeCoroutine;

  void OnTriggerEnter2D(Collider2D collision) {
    PlayerForm player = collision.GetComponent<PlayerForm>();
    if (player != null) {
      // Alpha changes only on the first overlap; later players just join the list.
      if (_overlappingPlayers.Count == 0) {
        SetTargetAlpha(translucentAlpha);
      }
      _overlappingPlayers.Add(player);
    }
  }

  void OnTriggerExit2D(Collider2D collision) {
    PlayerForm player = collision.GetComponent<PlayerForm>();
    if (player != null) {
      _overlappingPlayers.Remove(player);
      if (_overlappingPlayers.Count == 0) {
        SetTargetAlpha(1);
      }
    }
  }

  void SetTargetAlpha(float targetAlpha) {
    // Stopping the running fade keeps two coroutines from writing alpha at once.
    if (_alphaChangeCoroutine != null) {
      StopCoroutine(_alphaChangeCoroutine);
    }
    if (_renderer.color.a != targetAlpha) {
      float initialAlpha = _renderer.color.a;
      // Time scales with the alpha gap, so fading from 1 to 0.5 at speed 1 takes 0.5 seconds, and
      // an interrupted fade restarts from the current alpha.
      float transitionTime = Mathf.Abs(initialAlpha - targetAlpha) / alphaChangeSpeed;
      _alphaChangeCoroutine = StartCoroutine(TimeUtils.TransitionCoroutine_Frame(x => { SetAlpha(Mathf.Lerp(initialAlpha, targetAlpha, x)); },
        transitionTime, true));
    }
  }

  void SetAlpha(float alpha) {
    Color oldColor = _renderer.color;
    oldColor.a = alpha;
    _renderer.color = oldColor;
  }
}
