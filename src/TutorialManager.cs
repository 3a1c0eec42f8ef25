/*
 * Decides when help pages appear, shows them one at a time, and serves the codex menu. A request
 * passes ShouldDisplay (not yet saved as seen, not queued, not on screen, map cooldown), then
 * DisplayTutorial either opens a popup and pauses time or appends to a FIFO queue while one is
 * open. OnDismiss records the page as seen, then shows the next queued entry or unpauses and
 * restores the codex menu. Initialize must run before page counts or the codex list are read, and
 * GetTutorialPage resolves "auto select" types to a concrete page from the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : BaseManager
{
	#region Unity Functions

	/// <summary>
	/// Page prefabs; one entry per page, so a type with three pages appears three times with page
	/// numbers that GetTutorialPage matches.
	/// </summary>
	public TutorialPage[] tutorials;

	public TutorialPopUp tutorialPanePrefab;

	public TutorialSelectMenu tutorialSelectMenuPrefab;

	#endregion

	#region Constants

	/// <summary>
	/// ShouldDisplay applies this to the three map tutorials: if the last one appeared on turn 10,
	/// the next is allowed only once elapsedTurns exceeds 25.
	/// </summary>
	private const int MapTutorialCooldownTurns = 15;		// How many turns until a new map tutorial can be displayed

	#endregion

	#region Members

	// Manager reference
	private PoolManager _pool;
	private GameState _gameState;
	private SaveManager _saveManager;
	private CanvasManager _canvasManager;
	private TimeManager _timeManager;
	private DebugManager _debugManager;
	private PlayerInputManager _inputManager;

	// Tutorial queue/usage
	private TutorialPopUp _popup;
	private TutorialSelectMenu _tutorialSelectMenu;
	/// <summary>
	/// Type on screen now, or Unknown once the queue empties; ShouldDisplay refuses to show it
	/// again.
	/// </summary>
	private TutorialType _displayingTutorial;
	private bool _isTutorialOpen;
	/// <summary>
	/// Requests that came in while a popup was open, shown in order by OnDismiss.
	/// </summary>
	private List<TutorialContent> _tutorialQueue = new List<TutorialContent>();
	/// <summary>
	/// Mode of the most recent DisplayTutorial call; OnDismiss uses it to decide whether to save
	/// the page as seen and whether to bring back the codex menu.
	/// </summary>
	private TutorialMode _mode;

	// Map tutorial check
	private int _lastMapTutorialTurn = -GameConstants.BigNumber;

	// Action tutorial check
	private bool _hasBeenActionTutorialShown;

	// Ordered list of tutorials to show
	private TutorialType[] _actionTutorials =
	{
		TutorialType.AutoSelectInput,
		TutorialType.Objectives,
		TutorialType.UniversalControls,
		TutorialType.BeastForm,
		TutorialType.Climb
	};

	// List of tutorials to display in codex
	private List<TutorialType> _codexTutorials = new List<TutorialType>();

	// Dictionary of page count.
	private MyDictionary<TutorialType, int> _pageCount = new MyDictionary<TutorialType, int>();

	#endregion

	#region Manager Functions

	protected override void Initialize()
	{
		base.Initialize();

		// Get managers
		_pool = Managers.Pool;
		_gameState = Managers.GameState;
		_saveManager = Managers.Save;
		_canvasManager = Managers.Canvas;
		_debugManager = Managers.Debug;
		_timeManager = Managers.Time;
		_inputManager = Managers.Input;

		// Event hookup
		Managers.Event.onSceneChange += OnSceneChange;

		// ControlsFromPause has no entries of its own in tutorials; GetTutorialPage maps its pages
		// 0 to 2 onto other types, hence the fixed count of 3.
		_pageCount.Add(TutorialType.ControlsFromPause, 3);

		// Counts pages per type; only the first page of a type adds it to the codex list, so the
		// list keeps first-seen order with no duplicates.
		for (int i = 0; i < tutorials.Length; i++) {
			TutorialType type = tutorials[i].tutorial;

			if (_pageCount.ContainsKey(tutorials[i].tutorial)) {
			    _pageCount[type]++;
            }
			else {
				_pageCount.Add(type, 1);

				if (ShowTutorialInCodex(type)) {
				    _codexTutorials.Add(type);
                }
            }
		}
	}

	public bool ShowTutorialInCodex(TutorialType tutorial)
	{
        switch (tutorial)
        {
            case TutorialType.Unknown:
            case TutorialType.XBoxControls:
			case TutorialType.DualJoyConsControls:
			case TutorialType.LeftJoyConControls:
			case TutorialType.RightJoyConControls:
			case TutorialType.SwitchControllerProControls:
			case TutorialType.PlayStationControls:
				return false;
			// On standalone builds the keyboard and "ensure controller" pages are listed instead
			// of the plain auto-select page.
			case TutorialType.AutoSelectInput:
				return !SystemUtils.IsStandAlone();
			case TutorialType.KeyboardControls:
			case TutorialType.AutoSelectInput_EnsureController:
				return SystemUtils.IsStandAlone();
			case TutorialType.AutoSelectCalsatia:
			case TutorialType.Hazards:
                return false;
            default:
                return true;
        }
	}
	#endregion

	#region Public Functions

	public bool OnTutorialCondition(TutorialType type, BasePlayer player)
	{
		return OnTutorialCondition(type, player.GetState().playerSlot);
	}

	public bool OnTutorialCondition(TutorialType type, int playerSlot = -1)
	{
		// Always uses Popup mode and pauses, so a page shown this way is saved as seen when
		// dismissed.
		bool displayed = false;

		// Ensure that we're initialized
		EnsureInitialized();

		// Should display?
		if (ShouldDisplay(type))
		{
			// Create the tutorial
			TutorialContent content = new TutorialContent(type, playerSlot);

			// Display right now
			DisplayTutorial(content, TutorialMode.Popup, false);

			// We displayed
			displayed = true;
		}

		return displayed;
	}

	private bool ShouldDisplay(TutorialType type)
	{
		// The three checks are combined with &= so any one of them can veto display.
		bool display = !WasTutorialDisplayed(type);
		display &= !IsQueued(type);
		display &= !( type == _displayingTutorial );

		switch (type)
		{
			case TutorialType.MapMovement:
			case TutorialType.MapShield:
			case TutorialType.MapEnemies:
				// Has a side effect: a true result starts a new cooldown, so calling this marks a
				// map tutorial as shown.
				display = display && Managers.MapState.elapsedTurns > _lastMapTutorialTurn + MapTutorialCooldownTurns;
				if (display)
				{
					_lastMapTutorialTurn = Managers.MapState.elapsedTurns;
				}
				break;
			default:
				// we are fine
				break;
		}

		return display;
	}

	private bool IsQueued(TutorialType tutorial)
	{
		bool queued = false;
		for (int i = 0; i < _tutorialQueue.Count && !queued; i++)
		{
			queued = _tutorialQueue[i].tutorialType == tutorial;
		}

		return queued;
	}

	public void DisplayTutorial(TutorialContent content, TutorialMode mode, bool fromQueue = false)
	{
		_mode = mode;

		// While a popup is open, the content is only queued; _mode is still overwritten above.
		if (_popup != null)
		{
			_tutorialQueue.Add(content);

		}
		else
		{
			_displayingTutorial = content.tutorialType;

			_popup = _canvasManager.CreateUI<TutorialPopUp>(UILayerEnum.Tutorial, tutorialPanePrefab, true);
			_popup.SetTutorialContent(content);
			_popup.SetMode(_mode);

			// Queued pages skip this because the first popup already paused time and OnDismiss
			// keeps it paused while the queue drains.
			if (!fromQueue)
			{
				// Pause, if it's not a demand\autodisplay
				SetTutorialOpen(true);
			}

			// Codex and other non-popup modes hide the select menu behind the page; OnDismiss
			// shows it again for codex modes.
			if (_mode != TutorialMode.Popup)
			{
				ShowTutorialSelectMenu(false);
			}
		}
	}

	public TutorialPage GetTutorialPage(TutorialContent content)
	{
		TutorialType type = content.tutorialType;
		int page = content.page;

		// For old codex entries, there will not be a specific entry for a given tutorial, but rather a single entry for all of them.
		if (type == TutorialType.ControlsFromPause) {
			// Any page number other than 0 to 2 returns null before the pool is touched.
			switch (page) {
				case 0: {
					type = TutorialType.AutoSelectInput;
					break;
				}
				case 1: {
					type = TutorialType.UniversalControls;
					break;
				}
				case 2: {
					type = TutorialType.AutoSelectCalsatia;
					break;
				}
				default: {
					return null;
				}
			}
			page = 0;
		}

        TutorialType resolvedAutoselect = ResolveAutoSelect(type, content.playerSlot);

		TutorialPage instantiatedPage = null;
		// Takes the first prefab whose resolved type and page match, and returns null if none
		// does.
		for (int i = 0; i < tutorials.Length && instantiatedPage == null; i++)
		{
            if (tutorials[i].tutorial == resolvedAutoselect && tutorials[i].page == page)
			{
				instantiatedPage = _pool.PopFromPool<TutorialPage>(tutorials[i]);

				// A slot is applied only when it belongs to an active player; the default -1 from
				// OnTutorialCondition leaves the page unassigned.
				if (_gameState.IsActivePlayerSlot(content.playerSlot))
				{
					instantiatedPage.SetPlayerSlot(content.playerSlot);
				}

				instantiatedPage.SetData(content.data);
			}
		}

		return instantiatedPage;
	}

	public TutorialType ResolveAutoSelect(TutorialType originalType, int playerSlot)
	{
		TutorialType result = originalType;

		switch (originalType)
		{
			case (TutorialType.AutoSelectInput):
			case (TutorialType.AutoSelectInput_EnsureController):
				// Picks the controller page from the device that last pressed accept.
				PlayerInput input = _inputManager.GetAllInputs().GetInput(_inputManager.GetLastAcceptInputMethod());
				result = GetInputMethodTutorial(input);
				// The "ensure controller" variant never shows keyboard controls and falls back to
				// the XBox page.
				if (originalType == TutorialType.AutoSelectInput_EnsureController && result == TutorialType.KeyboardControls) {
					result = TutorialType.XBoxControls;
				}
				break;

			case (TutorialType.AutoSelectCalsatia):
				// Prefers the player using the last accepting device, then the given slot.
				PlayerState playerState = _gameState.GetPlayerStateByInputMethod(_inputManager.GetLastAcceptInputMethod());
				if (playerState == null) {
					playerState = _gameState.GetPlayerState(playerSlot);
				}
				result = GetCalsatiaTutorial(playerState.calsatiaType);
				break;
		}

		return result;
	}

	public TutorialSelectMenu CreateTutorialSelectMenu()
	{
		_tutorialSelectMenu = Managers.Canvas.CreateUI<TutorialSelectMenu>(UILayerEnum.Menu, tutorialSelectMenuPrefab, false, true);
		return _tutorialSelectMenu;
	}

	public void OnDismiss(TutorialPopUp tutorial)
	{
		if (tutorial != _popup)
		{
			// Mismatch is only logged; the active popup is still the one that gets saved and
			// cleared.
			Log.Err("Dismissed tutorial mismatch: wanted to dismiss " + tutorial.name + ", active was " + _popup.name);
		}
			// Set it displayed in the save
		if (_mode == TutorialMode.Popup && !_debugManager.GetFlag(DebugFlagEnum.SkipTutorialRemoval))
		{
			// Debug flag SkipTutorialRemoval keeps pages unsaved so they keep appearing.
			_saveManager.SetTutorialDisplayed(_popup.GetTutorialContent().tutorialType);
		}

		// Make sure we are ready for the next tutorial!
		_popup = null;

		// Pop a tutorial from the queue, if there are any left.
		if (_tutorialQueue.Count > 0)
		{
			// take the first one in the queue
			TutorialContent content = _tutorialQueue[0];

			// remove it from the queue
			_tutorialQueue.RemoveAt(0);

			// display it
			DisplayTutorial(content, TutorialMode.Popup, true);
		}
		else
		{
			// With an empty queue the page sequence is over, so the menu returns, time resumes and
			// nothing counts as displaying.
			if (_mode.FromCodex())
			{
				ShowTutorialSelectMenu(true);
			}

			SetTutorialOpen(false);
			_displayingTutorial = TutorialType.Unknown;
		}
	}

	private void OnSceneChange()
	{
		if (_popup != null)
		{
			SetTutorialOpen(false);
		}

		// Lets ShowActionTutorials show one page again in the new scene.
		_hasBeenActionTutorialShown = false;
	}

	private void SetTutorialOpen(bool open)
	{
		// Stored before the time scale is recomputed, and IsTutorialOpen exposes the same flag.
		_isTutorialOpen = open;

		// Set the game to inactive when the tutorial occurs.
		_timeManager.UpdateTimeScale();
	}

	public bool AreTutorialsQueued()
	{
		return _tutorialQueue.Count > 0;
	}

	public TutorialType GetInputMethodTutorial(PlayerInput input)
	{
		switch (input.GetControllerType(true))
		{
			case ControllerTypeEnum.Keyboard:
				return TutorialType.KeyboardControls;
			case ControllerTypeEnum.DualShock4:
				return TutorialType.PlayStationControls;
			case ControllerTypeEnum.Switch_LeftJoyCon:
				return TutorialType.LeftJoyConControls;
			case ControllerTypeEnum.Switch_RightJoyCon:
				return TutorialType.RightJoyConControls;
			case ControllerTypeEnum.Switch_ProController:
				return TutorialType.SwitchControllerProControls;
			case ControllerTypeEnum.Switch_DualJoyCon:
			case ControllerTypeEnum.Switch_Handheld:
				return TutorialType.DualJoyConsControls;
			// Any controller type not listed, including an unknown one, gets the XBox page.
			default:
				return TutorialType.XBoxControls;
		}
	}

	public TutorialType GetCalsatiaTutorial(CalsatiaType calsatiaType)
	{
		// Any other calsatia gives Unknown, and that type is not shown in the codex.
		TutorialType tutorialType = TutorialType.Unknown;
		switch (calsatiaType)
		{
			case CalsatiaType.Ogmios:
			{
				tutorialType = TutorialType.Ogmios;
				break;
			}
			case CalsatiaType.Medusa:
			{
				tutorialType = TutorialType.Medusa;
				break;
			}
			case CalsatiaType.Isis:
			{
				tutorialType = TutorialType.Isis;
				break;
			}
		}
		return tutorialType;
	}

	public List<TutorialType> GetMenuVisibleTutorials()
	{
		// Returns the internal list itself, so changes by callers alter the codex.
		return _codexTutorials;
	}

	public int GetPageCount(TutorialType tutorial)
	{
		// Holds only types found in tutorials plus ControlsFromPause.
		return _pageCount[tutorial];
	}

	public void ShowTutorialSelectMenu(bool show)
	{
		if (_tutorialSelectMenu != null)
		{
			_tutorialSelectMenu.SetGameObjectActive(show);
			if (show)
			{
				_canvasManager.RefreshCanvas(UILayerEnum.Menu);
			}
		}
	}

	public bool IsTutorialOpen()
	{
		return _isTutorialOpen;
	}

	public void ShowActionTutorials(BasePlayer player)
	{
		if (!_hasBeenActionTutorialShown)
		{
			// Stays false until one page is actually shown, so later calls keep trying.
			_hasBeenActionTutorialShown = ShowActionTutorial(player);
		}
	}

	private bool ShowActionTutorial(BasePlayer player)
	{
		// The first slot is rewritten on every call with the page for this player's controller.
		_actionTutorials[0] = GetInputMethodTutorial(player.GetInput());

		bool displayed = false;
		// Stops at the first page shown, so each call displays at most one.
		for (int i = 0; i < _actionTutorials.Length && !displayed; i++)
		{
			displayed = ShowTutorialIfRelevant(_actionTutorials[i], player);
		}

		return displayed;
	}

	private bool ShowTutorialIfRelevant(TutorialType tutorial, BasePlayer player)
	{
		bool displayed;

		switch (tutorial)
		{
			case TutorialType.Objectives:
				// Objectives and Climb show only if the current action stage has multiple
				// objectives or climbable elements.
				displayed = Managers.ActionScene.GetStage().type.HasMultipleObjectives();
				break;
			case TutorialType.Climb:
				displayed = Managers.ActionScene.GetStage().type.HasClimbableElements();
				break;
			default:
				displayed = true;
				break;
		}

		displayed = displayed && OnTutorialCondition(tutorial, player);

		return displayed;
	}

	public bool WasTutorialDisplayed(TutorialType tutorialType)
	{
		return _saveManager.WasTutorialDisplayed(tutorialType);
	}

	public void ResetTutorials()
	{
		_saveManager.ResetTutorials();
	}

	public TutorialMode GetMode()
	{
		return _mode;
	}

	#endregion
}
