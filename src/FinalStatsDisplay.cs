using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The final stats to be shown at the end of a run
public class FinalStatsDisplay : PoolObject
{
	// Inspect variables
	public bool useFullArtwork; // If true then use full artwork in the display

	public PlayerPaletteSprite[] calsatiaImages; // Images to show the character

	public Image darkFilter; // Image used to darken the stat screen

	public Text scoreTitle; // Text to label the score area
	public Text scoreDisplay; // Text with the stats

	public Text timeTitle; // Title to the time spent display
	public Text timeDisplay; // Text to display time spent

	public Text buttonPrompt; // Button prompt to exit

	// Durations
	private const float CalsatiaAppearDuration = 1.5f;
	private const float CalsatiaShowDuration = 1.5f;
	private const float TextAppearDuration = 1f;
	private const float FullArtworkHeight = 300f;

	// Cached references
	private int _activePlayers;
	private AllInputs _allInputs;
	private GameState _gameState;
	private PlayerInfoManager _playerInfoManager;

	// Coroutine references
	private Coroutine _showStatsGradualCoroutine;

	// -------
	// Initialization
	protected override void Initialize()
	{
		base.Initialize();

		_allInputs = Managers.Input.GetAllInputs();
		_gameState = Managers.GameState;
		_playerInfoManager = Managers.PlayerInfo;
	}

	// -------
	// Public functions

	// Coroutine for showing the stats
	public IEnumerator ShowStatsCoroutine()
	{
		// Setup for the calsatia images
		_activePlayers = 0;
		for (var i = 0; i < calsatiaImages.Length; ++i)
		{
			// Images are filled in order, so active players are packed into the lowest image
			// indexes and every other image stays hidden.
			var playerActive = i < _gameState.PlayerStates.Count && _gameState.PlayerStates[i].IsActive();
			calsatiaImages[i].SetVisible(false);
			
			if (playerActive)
			{
				calsatiaImages[_activePlayers].SetVisible(true);
				ProcessImage(_gameState.PlayerStates[i], _activePlayers);
				_activePlayers++;
			}
		}
		// A lone player's image is moved to the screen centre, and only after the loop has set it
		// up.
		if (_activePlayers == 1)
		{
			calsatiaImages[0].GetComponent<RectTransform>().SetAnchor(new Vector2(0.5f, 0.5f));
		}

		// UI setup
		scoreTitle.text = UIStrings.TotalCollectedScrap;
		scoreDisplay.text = string.Format("{0}[scrap]", Managers.GameState.CollectedScrap);

		timeTitle.text = UIStrings.FinalTime;
		timeDisplay.text = Managers.GameState.RunDuration.FormatTimeSpan();

		buttonPrompt.text = UIStrings.ClosePrompt;

		// Show all stats overtime
		_showStatsGradualCoroutine = StartCoroutine(ShowStatsGradualCoroutine());

		var waitFrame = new WaitForEndOfFrame();

		// The gradual coroutine clears this reference when it finishes, which ends the loop. A
		// dismiss press instead stops it and shows everything at once.
		while (_showStatsGradualCoroutine != null)
		{
			if (_allInputs.DequeueDismiss(true) != null)
			{
				StopCoroutine(_showStatsGradualCoroutine);
				_showStatsGradualCoroutine = null;

				ShowStatsImmediate();
			}
			
			yield return waitFrame;
		}

		// A second dismiss is required to close, so the press that skipped the animation does not
		// also close the screen.
		while (_allInputs.DequeueDismiss(true) == null)
		{
			yield return waitFrame;
		}
	}

	// -------
	// Coroutines

	// Show all stats immediately
	private void ShowStatsImmediate()
	{
		darkFilter.canvasRenderer.SetAlpha(1f);

		scoreTitle.canvasRenderer.SetAlpha(1f);
		scoreDisplay.canvasRenderer.SetAlpha(1f);

		timeTitle.canvasRenderer.SetAlpha(1f);
		timeDisplay.canvasRenderer.SetAlpha(1f);

		SetImagesAlpha(1f);

		buttonPrompt.enabled = true;
	}

	// Coroutine for showing all stats gradually
	private IEnumerator ShowStatsGradualCoroutine()
	{
		var wait = new WaitForSeconds(0.5f);
		var waitEnd = new WaitForSeconds(2f);
		var waitFrame = new WaitForEndOfFrame();

		// Initially hide all stat elements
		darkFilter.canvasRenderer.SetAlpha(0f);

		scoreTitle.canvasRenderer.SetAlpha(0f);
		scoreDisplay.canvasRenderer.SetAlpha(0f);

		timeTitle.canvasRenderer.SetAlpha(0f);
		timeDisplay.canvasRenderer.SetAlpha(0f);

		buttonPrompt.enabled = false;

		SetImagesAlpha(0f);

		// Fade in calsatia image while other UI is loading
		for (float t = 0f; t < 1f; t += Time.deltaTime / CalsatiaAppearDuration)
		{
			yield return waitFrame;

			SetImagesAlpha(t);
		}

		SetImagesAlpha(1f);

		yield return new WaitForSeconds(CalsatiaShowDuration);

		// Appear elements gradually, skippable
		yield return Appear(darkFilter, true);

		yield return Appear(scoreTitle, true);
		yield return Appear(scoreDisplay, true);

		yield return wait;

		yield return Appear(timeTitle, true);
		yield return Appear(timeDisplay, true);

		yield return waitEnd;

		buttonPrompt.enabled = true;

		// Remove coroutine reference as a sign of having finished
		_showStatsGradualCoroutine = null;
	}

	// Set the alpha of calsatia UI images
	private void SetImagesAlpha(float alpha)
	{
		// Only the first _activePlayers images are touched, which matches the packed order set in
		// ShowStatsCoroutine.
		for(var i = 0; i < _activePlayers; ++i)
		{
			calsatiaImages[i].SetAlpha(alpha);
		}
	}

	// Set up the calsatia image for a player
	private void ProcessImage(PlayerState playerState, int imageIndex)
	{
		calsatiaImages[imageIndex].SetSprite(GetCalsatiaArt(playerState.calsatiaType));

		if (useFullArtwork)
		{
			// Resize full artwork sprites
			var rectTransform = calsatiaImages[imageIndex].GetComponent<RectTransform>();
			// The rect is scaled uniformly so its height becomes FullArtworkHeight. For example,
			// 150x200 becomes 225x300.
			rectTransform.sizeDelta *= FullArtworkHeight / rectTransform.sizeDelta.y;
		}
		else
		{
			// Attempt to apply palettes
			calsatiaImages[imageIndex].SetPalettes(playerState);
		}
	}

	// Appear a UI element, slowly
	private IEnumerator Appear(Graphic graphic, bool wait = true)
	{
		graphic.CrossFadeAlpha(1f, TextAppearDuration, false);

		if (wait)
		{
			yield return new WaitForSeconds(TextAppearDuration);
		}
	}

	// Get the artwork from a calsatia type
	private Sprite GetCalsatiaArt(CalsatiaType calsatia)
	{
		return useFullArtwork ? _playerInfoManager.GetCalsatiaInfo(calsatia).fullArtwork : _playerInfoManager.GetCalsatiaInfo(calsatia).pixelArtwork;
	}
}
