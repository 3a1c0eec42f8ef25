/*
 * Handles the end of a run once all players are dead. With credits left it runs a continue
 * countdown; otherwise it goes straight to game over, which saves the run history, waits and
 * resets the game. The countdown and game-over waits use real-time seconds from the time manager,
 * so they run even when time is scaled. A play-state change out of Continue into playing, paused
 * or sector selection stops the countdown.
 */
using UnityEngine;
using System.Collections;

public class DeathManager
	: BaseManager
{
	public AudioClip countdownSound;

	private GameState _state;
	private BaseSceneManager _sceneManager;
	private AudioManager _audioManager;
	private CanvasManager _canvasManager;
	private TimeManager _timeManager;

	private Coroutine _continueCoroutine;
	private int _continueTimer;
	private const int DisplayContinueHintAtSecond = 7;
	private const float GameOverDelay = 5f;

	void Start()
	{
		_state = Managers.GameState;
		_sceneManager = Managers.Scene;
		_audioManager = Managers.Audio;
		_canvasManager = Managers.Canvas;
		_timeManager = Managers.Time;

		// We cannot trust events (enable/disable order) to not call the event BEFORE the Start() of this component.
		// https://docs.unity3d.com/ScriptReference/Behaviour-enabled.html
		Managers.Event.onPlayStateChange += OnPlayStateChange;
	}

	public void AllPlayersDead()
	{
		if ( _state.Credits <= 0 )
		{
			StartCoroutine( GameOverCoroutine() );
		}
		else
		{
			_continueCoroutine = StartCoroutine( ContinueCoroutine( 10 ) );
		}
	}

	private IEnumerator ContinueCoroutine( int startAt )
	{
		_sceneManager.SetPlayState( PlayStateEnum.Continue );

		var wait = _timeManager.WaitForSecondsRealtime( 1f );
		_continueTimer = startAt;
		// The loop runs down to 0 inclusive, so a start of 10 shows 11 numbers one real second
		// apart, and the press-start hint appears when 7 is shown.
		while ( _continueTimer >= 0 )
		{
			if ( _continueTimer == DisplayContinueHintAtSecond )
			{
				_canvasManager.ShowMidScreenSmallText( true, UIStrings.PressStartToContinue );
			}
			_canvasManager.ShowMidScreenLargeText( true, string.Format( UIStrings.Continue, _continueTimer ) );
			_audioManager.PlayUI( countdownSound, false, false, false, 1f );
			yield return wait;

			_continueTimer--;
		}

		// After the timer drops below 0, the game-over sequence runs inside this same coroutine.
		yield return GameOverCoroutine();
	}

	public void AdvanceContinueCountdown()
	{
		StopCoroutine( _continueCoroutine );

		_continueTimer--;
		// Restarting from the decremented value shows the next number at once, so each call skips
		// one second of the countdown; it also sets the Continue play state again.
		_continueCoroutine = StartCoroutine( ContinueCoroutine( _continueTimer ) );
	}

	private IEnumerator GameOverCoroutine()
	{
		Managers.Save.SaveRunHistory( false );

		_canvasManager.ShowMidScreenSmallText( false );

		_sceneManager.SetPlayState( PlayStateEnum.GameOver );

		yield return _timeManager.WaitForSecondsRealtime( GameOverDelay );

		Managers.GameFlow.ResetGame();
	}

	public void StopCountdown()
	{
		if ( _continueCoroutine != null )
		{
			StopCoroutine( _continueCoroutine );
			_continueCoroutine = null;
		}
		_canvasManager.ShowMidScreenLargeText( false );
		_canvasManager.ShowMidScreenSmallText( false );
	}

	public void OnPlayStateChange( PlayStateEnum oldState, PlayStateEnum newState )
	{
		if ( oldState == PlayStateEnum.Continue )
		{
			if ( newState == PlayStateEnum.Playing ||
			     newState == PlayStateEnum.Paused ||
			     newState == PlayStateEnum.ChoosingSector )
			{
				StopCountdown();
			}
		}
	}
}
