using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Holds the set of game UI canvases and helps manage them
public class CanvasManager : BaseManager
{
	// -------
	// Inspector variables

	// Name of the input button used to take a screenshot
	private const string SaveScreenshotButtonName = "Save Screenshot";

	// Seconds to show the save screenshot message
	private const float SystemMessageDuration = 4f;

	// Anchor factor separation for currency displays
	private const float CurrencyAnchorExcentricity = 0.1f;
	
	// ----------
	// Full Screen Filters
	[Header("Full Screen Filters")]

	[Tooltip("Darkens scene except actors and projectiles.")]
	public SpriteRenderer ultimateDarkFilter;

	[Tooltip("Tints or obscures the whole scene (for lightning or big explosions).")]
	public SpriteRenderer fullScreenFilter;

	[Tooltip("Darkens the scene.")]
	public Image menuFilterScene;

	[Tooltip("Darkens the scene and the UI.")]
	public Image menuFilterSceneAndUI;
	
	[Tooltip("Darkens the scene, the UI, and non-system menus.")]
	public Image menuFilterAll;

	[Tooltip("Darkens everything to black to transition between scenes.")]
	public Image fadeOut;

	[Tooltip("Scanlines filter.")]
	public Scanlines scanlines;

	// ---------
	// Game UI
	[Header("Game UI")]

	public Text worldText;

	public RectTransform scrapDisplay;

	public Text scrapText;

	public RectTransform coresDisplay;

	public Text coresText;

	public Text creditsText;

	public Text midScreenLargeText;

	public Text midScreenSmallText;

	public PressStartToJoinDisplay pressStartToJoinDisplay;

	// ---------
	// Action UI
	[Header("Action UI")]

	public HazardIcons hazardIcons;

	public KillsDisplay objectiveDisplay;

	public Text bossName;

	public Bar bossLifeBar;

	// ----------
	// System UI
	[Header("System UI")]

	public AchievementUnlockedDisplay achievementUnlockedDisplay;

	public FPSDisplay fpsDisplay;

	public PlanetaryResistanceBar planetaryResistanceBar;

	public Text systemMessageText;

	public AudioClip screenshotSound;

	// ----------
	// Player UI
	[Header("Player UI")]

	public PlayerUI playerUIPrefab;

	public CooldownSprites[] cooldownSprites;

	public Material disabledIconMaterial;

	// ----------
	// Menus
	[Header("Menus")]
	
	public GameObject emptyContainer;
	
	public RedirectMenuOption redirectOptionPrefab;

	// -------
	// Private members

	// Map of canvases, initialized from children objects of this one
	private MyDictionary<UILayerEnum, LayerCanvas> _canvasses = new MyDictionary<UILayerEnum, LayerCanvas>();

	// Cached managers
	private GameState _gameState;
	private PreferencesManager _preferencesManager;
	private DebugManager _debugManager;
	private AudioManager _audioManager;

	// Cached components
	private CanvasScaler _scaler;
	private Canvas _mainCanvas;

	// Stack for storing ui flags
	private Stack<UIFlags> _uiFlagsStack = new Stack<UIFlags>();

	// Current ui flags
	private UIFlags _uiFlags;

	// Player UI
	private List<PlayerUI> _playerUis = new List<PlayerUI>(); // Cached references to player UI
	private bool _showingPlayerUI;

	// Hiding timer for the system messages
	private float _hideSystemMessageTime;

	// -------
	// Initialization
	protected override void Initialize()
	{
		base.Initialize();

		_gameState = Managers.GameState;
		_preferencesManager = Managers.Preferences;
		_debugManager = Managers.Debug;
		_audioManager = Managers.Audio;

		_scaler = GetComponent<CanvasScaler>();
		_mainCanvas = GetComponent<Canvas>();

		Managers.Event.onPlayStateChange += OnPlayStateChanged;
		Managers.Event.onPreferenceChanged += OnPreferenceChanged;

		foreach (var canvas in GetComponentsInChildren<LayerCanvas>(true))
		{
			// Each layer maps to one canvas; two child canvases on the same layer would make Add
			// throw.
			_canvasses.Add(canvas.layer, canvas);
		}

		Managers.Pool.Preload(redirectOptionPrefab, GameConstants.LargePreloadAmount);

		fullScreenFilter.color = Colors.Transparent;
	}

	// -------
	// Event Handlers

	// Called on start
	protected void Start()
	{
		fpsDisplay.EnableFPSDisplay(_preferencesManager.IsFPSDisplayEnabled());
		fpsDisplay.EnableLongestFrameTimeDisplay(_preferencesManager.IsLongestFrameTimeDisplayEnabled());

		UpdateUI();
		UpdateCredits();
		UpdateScrap();
		UpdateCores();
	}

	// Called every update
	private void Update()
	{
		if (Input.GetButtonDown(SaveScreenshotButtonName))
		{
			StartCoroutine(ScreenshotCoroutine());
		}

		// The message is hidden on the first frame after its deadline passes, so it stays up for
		// about SystemMessageDuration seconds.
		if(_hideSystemMessageTime < Time.time)
        {
			// Parking the hide time at int.MaxValue keeps this branch from firing again every
			// frame until ShowSystemMessage sets a new deadline.
			_hideSystemMessageTime = int.MaxValue;
			systemMessageText.enabled = false;
		}
	}

	// -------
	// Public functions

	// Get the player UI for a player slot
	public PlayerUI GetPlayerUI(int playerSlot)
	{
		EnsureInitialized();
		// playerSlot must be zero or more; a negative slot still creates the spare UIs but then
		// fails on the list index.
		EnsurePlayerUICount(playerSlot + 1);

		return _playerUis[playerSlot];
	}

	// Make sure that there are at least some player ui objects
	private void EnsurePlayerUICount(int playerUICount)
	{
		// Always have one extra player ui object to prevent flickering when free play is toggled
		if (playerUICount < GameConstants.MaxPlayers)
		{
			++playerUICount;
		}

		// Objects are only ever added, never removed, and each keeps the slot equal to its list
		// index.
		for (int i = _playerUis.Count; i < playerUICount; ++i)
		{
			_playerUis.Add(Instantiate(playerUIPrefab, GetCanvas(UILayerEnum.PlayerUI).transform));
			_playerUis[i].SetPlayerSlot(i);
		}
	}

	// Called when the play state changes
	public void OnPlayStateChanged(PlayStateEnum oldState, PlayStateEnum newState)
	{
		if(newState == PlayStateEnum.GameOver)
		{
			ShowMidScreenLargeText(true, UIStrings.GameOver);
		}
	}

	// Update the credits UI
	public void UpdateCredits()
	{
		// Don't display credits for multiplayer
		if (_gameState.MaxSimultaneousPlayers > 1)
		{
			creditsText.text = string.Empty;
		}
		else
		{
			int credits = _gameState.Credits;
		
			creditsText.text = string.Format("{0}\n{1}", UIStrings.Credit, credits);
		}
	}

	// Set the text displaying the current world
	public void SetWorldText(string text)
	{
		worldText.text = text;
	}

	// Update the scrap UI
	public void UpdateScrap()
	{
		scrapText.text = _gameState.Scrap.ToString();
	}

	// Update the core UI
	public void UpdateCores()
	{
		coresText.text = Managers.Save.Cores.ToString();
	}

	// Show/Hide the big message in the middle of the screen
	public void ShowMidScreenLargeText(bool show, string text = "")
	{
		midScreenLargeText.SetGameObjectActive(show);
		midScreenLargeText.text = text;
	}

	// Show/Hide the small message in the middle of the screen
	public void ShowMidScreenSmallText(bool show, string text = "")
	{
		midScreenSmallText.SetGameObjectActive(show);
		midScreenSmallText.text = text;
	}

	// Show a temporary message in the lower right corner of the screen
	public void ShowSystemMessage(string message)
	{
		systemMessageText.text = message;
		systemMessageText.enabled = true;
        _hideSystemMessageTime = Time.time + SystemMessageDuration;
	}

	// Show/Hide the menu specific darkenning filter
	public void EnableMenuDarkFilter(BaseMenu menu, bool enable)
	{
		// Don't darken any UI when opening menu from main menu
		// Probably not worth designing for all possible hierarchies of menus...
		if (!menu.IsFromMainMenu())
		{
			var image = GetMenuDarkFilter(menu.GetMenuType());

			if (image != null)
			{
				image.SetGameObjectActive(enable);
			}
		}
	}

	// Cross fade the menu dark filters
	public void CrossFadeMenuFilter(MenuTypeEnum menuType, float alpha, float duration, bool ignoreTimeScale = true)
	{
		var image = GetMenuDarkFilter(menuType);

		if (image != null)
		{
			image.CrossFadeAlpha(alpha, duration, ignoreTimeScale);
		}
	}

	// Retrieve the darkening filter image by menu
	private Image GetMenuDarkFilter(MenuTypeEnum menuType)
	{
		switch (menuType)
		{
		case MenuTypeEnum.MainMenu:
		case MenuTypeEnum.CalsatiaSelect:
		case MenuTypeEnum.FreeModuleSelect:
		case MenuTypeEnum.MultiPlayerConfirm:
			return null;
		case MenuTypeEnum.PlanetSelect:
		case MenuTypeEnum.Module:
			return menuFilterScene;
		case MenuTypeEnum.MidGameCalsatiaSelect:
		case MenuTypeEnum.NewInputMethod:
		case MenuTypeEnum.ReassignInputs:
			return menuFilterAll;
		default:
			return menuFilterSceneAndUI;
		}
	}

	// Show/Hide the screen dark filter used by UI
	public void EnableUltimateDarkFilter(bool enable)
	{
		ultimateDarkFilter.SetGameObjectActive(enable);
	}

	// Show progessive text at a 'message board'
	public IEnumerator ShowProgressiveTextCoroutine(string message, bool wordByWord, bool slowDownTime = false)
	{
		var progressiveText = new ProgressiveText();

		progressiveText.textDisplay = midScreenLargeText;
		progressiveText.message = message;
		progressiveText.wordByWord = wordByWord;
		progressiveText.slowDownTime = slowDownTime;

		yield return progressiveText.DisplayCoroutine();
	}

	// Get the sprite to be overlayed on top of ability icons to show cooldown
	public Sprite GetCooldownOverlaySprite(float cooldownRatio, IconShapeEnum iconShape)
	{
		// Returns null when no shape entry matches. An entry with an empty sprite array would
		// clamp to -1 and throw.
		Sprite sprite = null;

		var sprites = GetCooldownSprites(iconShape);

		if (sprites != null)
		{
			// Cooldown ratio might lie outside [0, 1], clamp to avoid IndexOutOfRange errors
			int i = (int) ((1f - cooldownRatio) * sprites.Length);
			i = Mathf.Clamp(i, 0, sprites.Length - 1);

			sprite = sprites[i];
		}

		return sprite;
	}

	// Get the cooldown sprites for a given icon shape
	public Sprite[] GetCooldownSprites(IconShapeEnum iconShape)
	{
		Sprite[] sprites = null;

		// The first entry with a matching shape wins, and later duplicates are ignored.
		for (var i = 0; i < cooldownSprites.Length && sprites == null; ++i)
		{
			if (cooldownSprites[i].shape == iconShape)
			{
				sprites = cooldownSprites[i].sprites;
			}
		}

		return sprites;
	}

	// Set hazard icon sprites
	public void SetHazardIcons(List<Sprite> icons)
	{
		hazardIcons.SetHazardIcons(icons);
	}

	// Enable/Disable boss UI
	public void EnableBossUI(bool enable = true)
	{
		bossName.SetGameObjectActive(enable);
		bossLifeBar.SetGameObjectActive(enable);
		// The bar resets to full on both enable and disable, so the next boss starts from full.
		bossLifeBar.SetValue(1f);
	}

	// Set the boss name
	public void SetBossName(string name)
	{
		bossName.text = name;
	}

	// Set the boss life bar to the specified value
	public void SetBossHealth(float health, float maxHealth)
	{
		// A zero or negative max health leaves the bar unchanged, which avoids a division by zero.
		if (maxHealth > 0f)
		{
			bossLifeBar.SetValue(health / maxHealth);
		}
	}

	// Register a new objective in the objective display
	public void RegisterObjective(IObjective objective)
	{
		objectiveDisplay.RegisterObjective(objective);
	}

	// Remove an objective from the objective display
	public void RemoveObjective(IObjective objective, bool fled)
	{
		objectiveDisplay.RemoveObjective(objective, fled);
	}

	// Set the game ui multiplier to the specified value
	public void SetMultiplier(int multiplier)
	{
		EnsureInitialized();
		_scaler.scaleFactor = multiplier;
		scanlines.SetMultiplier(multiplier);
	}

	// Respond to the preferences changing
	private void OnPreferenceChanged(PreferenceEnum preference)
	{
		switch(preference)
		{
		case PreferenceEnum.FPSDisplay:
			fpsDisplay.EnableFPSDisplay(_preferencesManager.IsFPSDisplayEnabled());
			break;

		case PreferenceEnum.LongestFrameTimeDisplay:
			fpsDisplay.EnableLongestFrameTimeDisplay(_preferencesManager.IsLongestFrameTimeDisplayEnabled());
			break;
		}
	}

	// Take a screenshot
	private IEnumerator ScreenshotCoroutine()
	{
		// Turn off the on-screen message while taking a screenshot
		systemMessageText.enabled = false;

		// Wait until the frame is fully rendered before taking a screenshot
		yield return new WaitForEndOfFrame();

		// Get the relative file name for the screenshot
		string filename = ScreenshotUtils.TakeScreenshot();

		// Play the click fx
		_audioManager.PlayUI(screenshotSound);

		// Show the screenshot message
		ShowSystemMessage(string.Format(UIStrings.ScreenshotSavedTo, filename));
	}

	// Get the canvas by layer
	public LayerCanvas GetCanvas(UILayerEnum layer)
	{
		EnsureInitialized();
		return _canvasses[layer];
	}

	// Instantiate a UI prefab to the specified canvas
	public T CreateUI<T>(UILayerEnum layer, T uiPrefab, bool active = true, bool setAsFirstSibling = false) where T : Component
	{
		var ui = uiPrefab.InstantiateActive(GetCanvas(layer).transform, active);

		if(setAsFirstSibling)
		{
			ui.transform.SetAsFirstSibling();
		}

		return ui;
	}

	// Instantiate a UI prefab from the pool to the specified canvas
	public T PopUIFromPool<T>(UILayerEnum layer, T uiPrefab, bool active = true, bool setAsFirstSibling = false) where T : PoolObject
	{
		var ui = Managers.Pool.PopFromPool(uiPrefab, GetCanvas(layer).transform, active, true);

		if(setAsFirstSibling)
		{
			ui.transform.SetAsFirstSibling();
		}

		return ui;
	}

	// Get the position of the scrap counter
	public Vector2 GetScrapCounterPosition()
	{
		return scrapText.GetPosition();
	}

	// Get the position of the core counter
	public Vector2 GetCoreCounterPosition()
	{
		return coresText.GetPosition();
	}

	// Refresh a canvas to ensure it's displaying the proper UI
	public void RefreshCanvas(UILayerEnum canvas)
	{
		// Unlike GetCanvas, this does not call EnsureInitialized, so it must not run before
		// Initialize has filled the map.
		var layerCanvas = _canvasses[canvas];
		// Toggling the object off and back on forces its children to run OnDisable and OnEnable
		// again.
		layerCanvas.SetGameObjectActive(false);
		layerCanvas.SetGameObjectActive(true);
	}

	// Fade in the full screen filter
	public void ShowFullScreenFilter(Color color, bool realTime = false)
	{
		StartCoroutine(ShowFullScreenFilterCoroutine(color, TimeConstants.FullScreenFilterTransitionTime, realTime));
	}

	// Coroutine for showing the fill screen filter
	public IEnumerator ShowFullScreenFilterCoroutine(Color color, float duration, bool realTime = false)
	{
		var transitionedColor = color;
		transitionedColor.a = 0f;
		fullScreenFilter.color = transitionedColor;
		// This resets the filter's Z within its sorting layer before fading in from fully
		// transparent.
		fullScreenFilter.SetZ(fullScreenFilter.sortingLayerID, 0);

		yield return TimeUtils.TransitionCoroutine_Frame(x =>
		{
			SetFilterOpacity(x * color.a);
		}, duration, realTime);
	}

	// Fade out the full screen filter
	public void HideFullScreenFilter(bool realTime = false)
	{
		StartCoroutine(HideFullScreenFilterCoroutine(TimeConstants.FullScreenFilterTransitionTime, realTime));
	}

	// Coroutine for hiding the full screen filter
	public IEnumerator HideFullScreenFilterCoroutine(float duration, bool realTime = false)
	{
		// The fade-out starts from the current alpha, so it can follow a fade-in that was cut
		// short. That alpha already includes the flash intensity, which SetFilterOpacity applies
		// again on every step.
		var currentAlpha = fullScreenFilter.color.a;

		yield return TimeUtils.TransitionCoroutine_Frame(x =>
		{
			SetFilterOpacity(currentAlpha * (1f - x));
		}, duration, realTime);
	}

	// Cycle the full screen filter
	public void CycleFullScreenFilter(Color color, float totalDuration, bool realTime = false)
	{
		StartCoroutine(CycleFullScreenFilterCoroutine(color, totalDuration, realTime));
	}

	// Coroutine for showing and hiding the full screen filter
	private IEnumerator CycleFullScreenFilterCoroutine(Color color, float totalDuration, bool realTime = false)
	{
		// The hold time is what remains of the total after the fade in and fade out. If the total
		// is shorter than two transitions, the hold is negative and the coroutine waits only
		// briefly.
		var flashDuration = totalDuration - TimeConstants.FullScreenFilterTransitionTime * 2f;

		yield return ShowFullScreenFilterCoroutine(color, TimeConstants.FullScreenFilterTransitionTime, realTime);
		
		yield return realTime ? (object)new WaitForSecondsRealtime(flashDuration) : new WaitForSeconds(flashDuration);
		
		yield return HideFullScreenFilterCoroutine(TimeConstants.FullScreenFilterTransitionTime, realTime);
	}

	// Set the opacity of the full screen filter, affected by flash intensity
	private void SetFilterOpacity(float opacity)
	{
		var color = fullScreenFilter.color;
		// Every opacity written to the filter is scaled by the flash intensity preference, so an
		// intensity of 0 keeps the filter invisible.
		color.a = opacity * Managers.Preferences.GetFlashIntensity();
		fullScreenFilter.color = color;
	}

	// Set the main camera in the main canvas
	public void SetMainCamera(Camera camera)
	{
		EnsureInitialized();
		_mainCanvas.worldCamera = camera;
	}

	// Set UI flags
	public void ShowUI(params UIDisplayEnum[] showDisplays)
	{
		_uiFlags = new UIFlags(showDisplays);
		ShowUI();
	}

	// Push current UI settings to the stack
	public void PushUIShowState()
	{
		_uiFlagsStack.Push(_uiFlags);
		// The UI flags stay null until ShowUI(params) or PopUIShowState sets them, and ShowUI()
		// would throw while they are null. Every push must be matched by a pop, because Pop throws
		// on an empty stack.
		_uiFlags = null;
	}

	// Pop and restore previous UI settings
	public void PopUIShowState()
	{
		_uiFlags = _uiFlagsStack.Pop();
		ShowUI();
	}

	// Configure the visibility of the UI elements
	private void ShowUI()
	{
		creditsText.SetGameObjectActive(_uiFlags.Get(UIDisplayEnum.Credits));
		worldText.SetGameObjectActive(_uiFlags.Get(UIDisplayEnum.CurrentWorld));
		pressStartToJoinDisplay.SetGameObjectActive(_uiFlags.Get(UIDisplayEnum.PressStartToJoin));

		bool scrap = _uiFlags.Get(UIDisplayEnum.Scrap);
		bool cores = _uiFlags.Get(UIDisplayEnum.Cores);
		scrapDisplay.SetGameObjectActive(scrap);
		coresDisplay.SetGameObjectActive(cores);

		// Re-align currency displays based on whether both are active
		float offset = scrap && !cores ? 0f : -CurrencyAnchorExcentricity;
		scrapDisplay.SetAnchor(new Vector2(0.5f + offset, 1f));

		offset = !scrap && cores ? 0f : CurrencyAnchorExcentricity;
		coresDisplay.SetAnchor(new Vector2(0.5f + offset, 1f));
	}

	// Configure visibility of player UI
	public void ShowPlayerUI(bool show)
	{
		_showingPlayerUI = show;
		UpdateUI();
	}

	// Update UI visibility
	public void UpdateUI()
	{
		EnsureInitialized();
		
		// The debug HideUI flag overrides everything, so player UI needs both this and
		// _showingPlayerUI.
		var showUI = !_debugManager.GetFlag(DebugFlagEnum.HideUI);

		GetCanvas(UILayerEnum.GameUI).SetGameObjectActive(showUI);
		GetCanvas(UILayerEnum.ActionUI).SetGameObjectActive(showUI);
		GetCanvas(UILayerEnum.PlayerUI).SetGameObjectActive(showUI && _showingPlayerUI);
	}

	// Set of UI displays to be shown
	private class UIFlags
	{
		private HashSet<UIDisplayEnum> _flags = new HashSet<UIDisplayEnum>();

		public UIFlags(ICollection<UIDisplayEnum> flags)
		{
			_flags.UnionWith(flags);
		}

		// Whether a display should be shown
		public bool Get(UIDisplayEnum display)
		{
			return _flags.Contains(display);
		}
	}

	// Cooldown overlay sprites for an icon shape
	[System.Serializable]
	public class CooldownSprites
	{
		public IconShapeEnum shape;
		public Sprite[] sprites;
	}
}
