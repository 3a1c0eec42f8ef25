/*
 * Runs the scene's optional countdown as a small state machine. A scene timeLimit above zero
 * starts it in Normal; otherwise it stays in NoLimit and does nothing. FixedUpdate subtracts fixed
 * time steps only while play is in the Playing state. Dropping below lowTimeLimit moves to
 * RunningOut and shows a warning, and reaching zero moves to TimeOut and triggers the expiry
 * action. For example, with a limit of 60 the warning appears after 55 seconds of play and expiry
 * comes at 60.
 */
using UnityEngine;

public class TimeLimitManager : BaseManager {
  
  private enum TimeLimitState {
    NoLimit,
    Normal,
    RunningOut,
    TimeOut
  }
  public enum OnTimeLimitExpiredEnum {
    KillPlayers,
    ConvoyEscape
  }

  /// <summary>
  /// Show a warning message when remaining time is below this amount
  /// </summary>
  [Tooltip("Show a warning message when remaining time is below this amount")]
  public float lowTimeLimit = 5f;

  /// <summary>
  /// Fixed to ConvoyEscape, so the warning text is ConvoyEscaping and expiry starts the objective's
  /// convoy escape coroutine.
  /// </summary>
  private static readonly OnTimeLimitExpiredEnum OnTimeLimitExpired = OnTimeLimitExpiredEnum.ConvoyEscape;

  private TimeLimitState _timeLimitState;
  private float _remainingTime;

  private CanvasManager _canvasManager;
  private PlayersManager _playersManager;
  private ObjectiveManager _objectiveManager;
  private BaseSceneManager _sceneManager;
  private Scene _scene;

  protected override void Initialize() {
    base.Initialize();
    _canvasManager = Managers.Canvas;
    _playersManager = Managers.Players;
    _objectiveManager = Managers.Objective;
    _sceneManager = Managers.Scene;
    _scene = _sceneManager.GetScene();
    _remainingTime = _scene.timeLimit;
    // A limit of zero or less means no countdown at all.
    _timeLimitState = _remainingTime > 0f ? TimeLimitState.Normal : TimeLimitState.NoLimit;
  }

  private void FixedUpdate() {
    if (_timeLimitState != TimeLimitState.NoLimit 
      && _sceneManager.GetPlayState() == PlayStateEnum.Playing) {
      switch (_timeLimitState) {
        case TimeLimitState.Normal:
          _remainingTime -= Time.fixedDeltaTime;
          // A limit already below lowTimeLimit, such as 3 seconds, shows the warning on the first
          // playing tick.
          if (_remainingTime < lowTimeLimit) {
            TimeRunningOut();
          }
          break;
        case TimeLimitState.RunningOut:
          _remainingTime -= Time.fixedDeltaTime;
          // TimeOut has no case in the switch, so the expiry action runs only once.
          if (_remainingTime <= 0f) {
            TimeOver();
          }
          break;
      }
    }
  }

  private void TimeRunningOut() {
    _timeLimitState = TimeLimitState.RunningOut;
    string message;
    if (OnTimeLimitExpired == OnTimeLimitExpiredEnum.ConvoyEscape) {
      message = UIStrings.ConvoyEscaping;
    } else {
      message = UIStrings.TimeRunningOut;
    }
    _canvasManager.ShowMidScreenLargeText(true, message);
  }

  private void TimeOver() {
    _timeLimitState = TimeLimitState.TimeOut;
    switch (OnTimeLimitExpired) {
      case OnTimeLimitExpiredEnum.KillPlayers:
        _playersManager.InstantKillAllPlayers();
        break;
      case OnTimeLimitExpiredEnum.ConvoyEscape: {
        StartCoroutine(_objectiveManager.ConvoyEscapeCoroutine());
        break;
      }
    }
  }
}
