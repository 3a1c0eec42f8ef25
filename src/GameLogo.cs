using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game logo presentation. Shows letters individually and finishes showing the calsatia bust as background,
/// finally fading into the rest of the title screen.
/// Color changes in diff with Ralvefen logo.
/// </summary>
public class GameLogo : PoolObject
{
	/// <summary>
	/// Cached waits are reused across runs so they are not reallocated every time.
	/// </summary>
	private static readonly WaitForSeconds ColorLetterDuration = new WaitForSeconds(0.3f);
	private static readonly WaitForSeconds HiddenLetterDuration = new WaitForSeconds(0.05f);
	private static readonly WaitForSeconds BlackLogoDuration = new WaitForSeconds(1.2f);
	private static readonly WaitForSeconds WhiteLogoDuration = new WaitForSeconds(0.8f);
	private static readonly WaitForSeconds FullLogoDelay = new WaitForSeconds(1f);
	private static readonly WaitForSeconds FullLogoDuration = new WaitForSeconds(1.5f);

	private const float WhiteLetterTransition = 0.05f;
	private const float ColorLetterTransition = 0.05f;
	private const float HiddenLetterTransition = 0.05f;
	private const float FullLogoTransition = 1.2f;

	private const float CalsatiaFinishEntranceDuration = 0.4f;
	
	public Image fullLogo;
	public Image[] letters;
	public Text debugDisplay;
	public Material whiteMaterial;

	private AudioManager _audioManager;
	private MainMenuManager _mainMenuManager;
	private AllInputs _allInputs;
	private MainMenuCalsatiaArt _calsatiaArt;

	private Material _letterMaterial;
	private Material _logoMaterial;

	private bool _isIntroPlaying;

	// PoolObject

	protected override void Initialize()
	{
		base.Initialize();

		this._audioManager = Managers.Audio;

		// Materials
		this._letterMaterial = new Material(this.whiteMaterial);
		this._logoMaterial = new Material(this.whiteMaterial);

		this._allInputs = Managers.Input.GetAllInputs();
		this._mainMenuManager = (MainMenuManager)Managers.Scene;
		this._calsatiaArt = this._mainMenuManager.GetCalsatiaArt();
	}

	// MonoBehaviour

	private void Update()
	{
		// Any button pressed during the intro skips to the end without the closing delay.
		if (this._isIntroPlaying)
		{
			if (this._allInputs.IsAnyButtonDown())
			{
				this._isIntroPlaying = false;

				// Stops the intro and its nested letter coroutines before the ending starts.
				StopAllCoroutines();
				StartCoroutine(EndIntro(false));
			}
		}
	}

	// Public methods

	public IEnumerator IntroCoroutine()
	{
		this._isIntroPlaying = true;
		var frameWait = new WaitForEndOfFrame();

		this.fullLogo.enabled = false;

		for (int i = 0; i < this.letters.Length; i++)
		{
			this.letters[i].enabled = false;
		}

		this._calsatiaArt.Darken(0f);

		// With music on, extra waits are inserted. With music off, beat sounds play at each letter
		// and at the full logo instead.
		if (MusicEnabled())
		{
			yield return BlackLogoDuration;
		}

		for (int i = 0; i < this.letters.Length; i++)
		{
			yield return ShowLetterCoroutine(this.letters[i]);
		}

		yield return FullLogoDelay;

		if (!MusicEnabled())
		{
			this._audioManager.PlayLoudBeat();
		}

		this.fullLogo.enabled = true;

		this._logoMaterial.Colorize(ColorizeType.Overlay, Colors.Black, 1f);
		this.fullLogo.material = this._logoMaterial;

		// Change black to white:
		for (float t = 0f; t < 1f; t += Time.deltaTime / FullLogoTransition)
		{
			this._logoMaterial.Colorize(ColorizeType.Overlay, Color.Lerp(Colors.Black, Colors.White, t), 1f);
			yield return frameWait;
		}

		if (MusicEnabled())
		{
			yield return WhiteLogoDuration;
		}

		// Bring up the calsatia:
		this._calsatiaArt.SetGameObjectActive(true);
		this._calsatiaArt.AnimateEntrance();

		// Bring up half of the background:
		for (float t = 0; t <= 1f; t += Time.deltaTime / FullLogoTransition)
		{
			this._logoMaterial.Colorize(ColorizeType.Overlay, Colors.White, 1 - t);
			yield return frameWait;
		}
		// Nested, so the caller resumes only after the ending finishes.
		yield return EndIntro(true);
	}

	public IEnumerator IdleCoroutine()
	{
		var letterFlashWait = new WaitForSeconds(0.05f);

		// Always has the same form:
		this.fullLogo.enabled = false;
		for (int i = 0; i < this.letters.Length; i++)
		{
			this.letters[i].enabled = true;
			this.letters[i].material = null;
		}

		// Runs until the caller stops it. Every 3 to 6 seconds the letters flash white one at a
		// time, 0.05 s each.
		while (true)
		{
			yield return new WaitForSeconds(RandomUtils.Range(3f, 6f));

			for (int i = 0; i < this.letters.Length; i++)
			{
				this.letters[i].material = this.whiteMaterial;
				yield return letterFlashWait;
				this.letters[i].material = null;
			}
		}
	}

	// Private methods

	private IEnumerator EndIntro(bool delay)
	{
		this.fullLogo.enabled = false;
		for (int i = 0; i < this.letters.Length; i++)
		{
			this.letters[i].enabled = true;
			this.letters[i].material = null;
		}

		if (delay)
		{
			yield return FullLogoDuration;
		}

		this._calsatiaArt.FinishEntrance();

		// Transition between the logo and the calsatias to counter the cut-off background movement.
		if (delay)
        {
			var frameWait = new WaitForEndOfFrame();
			// Ramps Darken from 0 to 1 over 0.4 s; the skip path jumps straight to 1.
			for (float t = 0; t < CalsatiaFinishEntranceDuration; t += Time.deltaTime)
			{
				this._calsatiaArt.Darken(t / CalsatiaFinishEntranceDuration);
				yield return frameWait;
			}
		}
		this._calsatiaArt.Darken(1f);

		this.debugDisplay.enabled = false;
		this._isIntroPlaying = false;

		// Prevents the inputs triggering the intro to be passed into the main menu.
		yield return new WaitForEndOfFrame();

		this._allInputs.ClearQueue();

		this._mainMenuManager.NextMainMenuStep();
	}

	/// <summary>
	/// For each letter: fade from black to white, fade the white out, hold, fade to black, hide,
	/// then a short gap. All letters share one material, so only one letter may animate at a time.
	/// </summary>
	private IEnumerator ShowLetterCoroutine(Image letter)
	{
		letter.enabled = true;
		letter.material = this._letterMaterial;

		if (!MusicEnabled())
		{
			this._audioManager.PlayBeat();
		}

		// Do the fade to white
		yield return this._letterMaterial.CrossFadeOverlayCoroutine(Colors.Black, Colors.White, 1f, 1f, WhiteLetterTransition);

		yield return this._letterMaterial.CrossFadeOverlayCoroutine(Colors.White, Colors.White, 1f, 0f, WhiteLetterTransition);

		// Wait for the ColorLetterDuration
		yield return ColorLetterDuration;

		// Do the fade to black
		yield return this._letterMaterial.CrossFadeOverlayCoroutine(Colors.Black, Colors.Black, 0f, 1f, WhiteLetterTransition);

		// Mark this letter as done
		letter.enabled = false;
		letter.material = null;

		// Wait a bit to flash the next one
		yield return HiddenLetterDuration;
	}

	/// <summary>
	/// Read on every call, so a preference change during the intro takes effect.
	/// </summary>
	private bool MusicEnabled()
	{
		return Managers.Preferences.IsMusicEnabled();
	}

	private void SetAlpha(float alpha)
	{
		var color = Colors.White;
		color.a = alpha;

		// Make all the letters white:
		for (int i = 0; i < this.letters.Length; i++)
		{
			this.letters[i].color = color;
		}
	}
}
