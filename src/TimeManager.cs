/*
 * Sets Unity's global time scale and audio pause from the tutorial and play state. It recomputes
 * both on every play state change event. The debug manager may override each chosen scale. It also
 * adds each game scene's scaled and unscaled play time to the run totals kept in the game state.
 */
using UnityEngine;

public class TimeManager : BaseManager {

  private const float NormalTimeScale = 1f;
  private const float PausedTimeScale = 0f;
  /// <summary>
  /// Slow-motion scale used during the Continue play state.
  /// </summary>
  private const float ContinueTimeScale = 0.1f;

  private BaseSceneManager _sceneManager;
  private TutorialManager _tutorialManager;

  private float _sceneStartTime;
  private float _sceneUnscaledStartTime;

  protected override void Initialize() {
    base.Initialize();
    _sceneManager = Managers.Scene;
    _tutorialManager = Managers.Tutorial;
    Managers.Event.onPlayStateChange += OnPlayStateChanged;
  }

  public void OnPlayStateChanged(PlayStateEnum oldState, PlayStateEnum newState) {
    UpdateTimeScale();
  }

  public void UpdateTimeScale() {
    EnsureInitialized();
    bool pause = false;
    float timeScale;
    // An open tutorial takes priority over the play state and pauses both time and audio.
    if (_tutorialManager.IsTutorialOpen()) {
      timeScale = PausedTimeScale;
      pause = true;
    } else {
      switch (_sceneManager.GetPlayState()) {
        case PlayStateEnum.Preloading:
          // Preloading stops time but leaves audio running.
          timeScale = PausedTimeScale;
          break;
        case PlayStateEnum.Paused:
        case PlayStateEnum.ActionCutscene:
        case PlayStateEnum.NewPlayer:
        case PlayStateEnum.PausedPlusNewPlayer:
          timeScale = PausedTimeScale;
          pause = true;
          break;
        case PlayStateEnum.Continue:
          timeScale = ContinueTimeScale;
          break;
        default:
          timeScale = NormalTimeScale;
          break;
      }
    }
    SetTimeScale(timeScale);
    // Audio is paused only in the cases that set pause, such as an open tutorial or the paused and
    // cutscene states.
    AudioListener.pause = pause;
  }

  public void SetTimeScale(float timeScale) {
    Time.timeScale = Managers.Debug.OverrideTimeScale(timeScale);
  }

  public void OnGameSceneStarted() {
    _sceneStartTime = Time.time;
    _sceneUnscaledStartTime = Time.unscaledTime;
  }

  public void OnGameSceneEnded() {
    Managers.GameState.ScaledRunPlayTime += Time.time - _sceneStartTime;
    Managers.GameState.UnscaledRunPlayTime += Time.unscaledTime - _sceneUnscaledStartTime;
    // Resets the start markers, so the next call adds only the time since this one and nothing is
    // counted twice.
    OnGameSceneStarted();
  }

  /// <summary>
  /// Wrapper around new WaitForSecondsRealtime that accounts for debug time scale overrides.
  /// </summary>
  public WaitForSecondsRealtime WaitForSecondsRealtime(float time) {
    // Divides by the debug factor applied to a normal scale of 1. If that factor is 2, a 3 second
    // wait becomes 1.5 real seconds.
    return new WaitForSecondsRealtime(time / Managers.Debug.OverrideTimeScale(1f));
  }
}
