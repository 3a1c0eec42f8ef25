/*
 * Gathers menu and options text into one static class: mostly string fields grouped by screen or
 * setting, plus dictionaries that map enum values (menu types, world types, music types, input
 * display modes, CRT modes) to text. Nothing in this class assigns the string fields, so each
 * stays null until set, and readers get whatever was stored last. The dictionaries are created
 * empty when the type is first initialized. Many entries come as Option/Description pairs, and
 * suffixes such as _Disabled, _Locked, _Seen and _Unseen mark variants of one entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;


public static class MenuStrings
{
	/// <summary>
	/// Shared answer words for confirmation prompts that are not given their own Yes/No text.
	/// </summary>
	public static string Yes;
	public static string No;
	
	/// <summary>
	/// Main menu entries: each has an option label and a description, and ExitGame also has a
	/// confirmation prompt.
	/// </summary>
	public static string StartGame;
	public static string StartGameDescription;
	public static string ContinueSuspend;
	public static string ContinueSuspendDescription;
	public static string ExitGame;
	public static string ExitGameDescription;
	public static string ExitGameConfirm;
	
	/// <summary>
	/// A single fallback description for the data management entry, with no enabled counterpart in
	/// this class.
	/// </summary>
	public static string DataManagementDescription_Disabled;
	
	/// <summary>
	/// Each reset or delete action comes as a triple: label, description, and the confirmation text
	/// for that action.
	/// </summary>
	public static string ResetTutorials;
	public static string ResetTutorialsDescription;
	public static string ResetTutorialsConfirmation;
	public static string ResetPreferences;
	public static string ResetPreferencesDescription;
	public static string ResetPreferencesConfirmation;
	public static string DeleteSave;
	public static string DeleteSaveDescription;
	public static string DeleteSaveConfirmation;
	
	public static string ShowPatchNotesDescription;
	
	/// <summary>
	/// New player prompt with its own Yes/No text, separate from the shared Yes and No above.
	/// </summary>
	public static string NewPlayerConfirmation_Description;
	public static string NewPlayerConfirmation_Yes;
	public static string NewPlayerConfirmation_No;
	
	public static string StartPlayerOption;
	public static string StartPlayerDescription;
	public static string ControllerInUse;
	
	/// <summary>
	/// One description per named entry, plus UnknownDescription as a separate entry that has no
	/// name of its own.
	/// </summary>
	public static string CalsatiaSelectTitle;
	public static string UnknownDescription;
	public static string OgmiosDescription;
	public static string MedusaDescription;
	public static string IsisDescription;
	
	/// <summary>
	/// Description for the shortcut entry, with a _Disabled variant.
	/// </summary>
	public static string ShortcutDescription;
	public static string ShortcutDescription_Disabled;

	public static string Resume;
	public static string ResumeDescription;
	public static string Controls;
	public static string ControlsDescription;
	public static string MainMenuOption;
	public static string MainMenuDescription;
	public static string MainMenuConfirmation;
	public static string LoseProgressWarning;
	
	public static string SoldOut;
	
	/// <summary>
	/// Title and description each come in _Seen and _Unseen forms, so callers pick one of four
	/// strings by seen state, plus one confirmation.
	/// </summary>
	public static string UnlockShortcutDescriptionTitle_Seen;
	public static string UnlockShortcutDescriptionTitle_Unseen;
	public static string UnlockShortcutDescription_Seen;
	public static string UnlockShortcutDescription_Unseen;
	public static string UnlockShortcutConfirmation;
	
	public static string UnlockCalsatiaColorDescriptionTitle;
	public static string UnlockCalsatiaColorDescription;
	public static string UnlockCalsatiaColorConfirmation;
	
	/// <summary>
	/// Generic toggle words, kept apart from the per-setting labels that follow.
	/// </summary>
	public static string On;
	public static string Off;
	
	public static string InputDisplayModeOption;
	public static string InputDisplayModeDescription;
	
	public static string MusicOption;
	public static string MusicDescription;
	public static string MusicVolumeOption;
	public static string MusicVolumeDescription;
	
	public static string SoundEffectsVolumeOption;
	public static string SoundEffectsVolumeDescription;
	
	public static string ScreenShakeOption;
	public static string ScreenShakeDescription;
	public static string WarningColor;
	public static string WarningColorDescription;
	public static string VibrationOption;
	public static string VibrationDescription;
	public static string FlashIntensityOption;
	public static string FlashIntensityDescription;
	public static string CRTFilterOption;
	public static string CRTFilterDescription;
	public static string DamageNumbersOption;
	public static string DamageNumbersDescription;
	
	/// <summary>
	/// ThisLanguage sits between the language label and its description as a separate string.
	/// </summary>
	public static string LanguageOption;
	public static string ThisLanguage;
	public static string LanguageDescription;
	
	/// <summary>
	/// Display settings, mostly label and description pairs; Uncapped is an extra value word stored
	/// within the FPS cap group.
	/// </summary>
	public static string FullScreenOption;
	public static string FullScreenDescription;
	public static string ChangeResolutionOption;
	public static string ChangeResolutionDescription;
	public static string VSyncOption;
	public static string VSyncDescription;
	public static string FPSCapOption;
	public static string Uncapped;
	public static string FPSCapDescription;
	public static string FPSDisplayOption;
	public static string FPSDisplayDescription;
	public static string LongestFrameTimeDisplayOption;
	public static string LongestFrameTimeDisplayDescription;
	
	/// <summary>
	/// A single notice string, with no paired label or description.
	/// </summary>
	public static string CanOnlyChangeFromMainMenu;
	
	/// <summary>
	/// Six color names, held as plain fields rather than an enum-keyed dictionary.
	/// </summary>
	public static string White;
	public static string Red;
	public static string Orange;
	public static string Yellow;
	public static string Green;
	public static string Blue;
	
	/// <summary>
	/// Each purchase-style action has a description title and body; revive and buy credit also
	/// carry a confirmation.
	/// </summary>
	public static string RepairDescriptionTitle;
	public static string RepairDescription;
	public static string RevivePlayerDescriptionTitle;
	public static string RevivePlayerDescription;
	public static string RevivePlayerConfirmation;
	public static string BuyCreditDescriptionTitle;
	public static string BuyCreditDescription;
	public static string BuyCreditConfirmation;
	
	/// <summary>
	/// Suspend text and its _Disabled variant.
	/// </summary>
	public static string Suspend;
	public static string SuspendDescription;
	public static string SuspendDescription_Disabled;
	
	public static string Proceed;
	public static string ReturnToMapDescription;
	public static string ProceedToNextWorldDescription;
	
	public static string Back;
	public static string BackDescription;
	public static string DisplayCalsatiaTutorialName;
	public static string DisplayTutorialOption;
	public static string DisplayCalsatiaTutorialOption;
	/// <summary>
	/// Four window mode names, stored as separate fields with no enum-keyed dictionary.
	/// </summary>
	public static string ExclusiveFullScreen;
	public static string FullScreenWindow;
	public static string MaximizedWindow;
	public static string Windowed;
	public static string FormTogglePrompt;
	
	/// <summary>
	/// Three track descriptions, one for each of the play, stop and locked cases.
	/// </summary>
	public static string MusicTrackDescription_Play;
	public static string MusicTrackDescription_Stop;
	public static string MusicTrackDescription_Locked;
	
	public static string SeeCredits;
	public static string SeeCreditsDescription;
	public static string SeeCreditsDescription_Disabled;
	
	/// <summary>
	/// Each artwork kind has a name, a description and a _Locked description; the two control hints
	/// are shared by both kinds.
	/// </summary>
	public static string FullArtworkName;
	public static string FullArtworkDescription;
	public static string FullArtworkDescription_Locked;
	public static string PixelArtworkName;
	public static string PixelArtworkDescription;
	public static string PixelArtworkDescription_Locked;
	public static string ArtworkControls_Zoom;
	public static string ArtworkControls_Palette;
	
	public static string EnemyCodexEntryDescription;
	public static string EnemyCodexEntryDescription_Unknown;
	
	/// <summary>
	/// Sorting and filter text; FilterSelection_Any is separate from the per-filter _Any
	/// descriptions and from FilterByMultiplayerOption_Any.
	/// </summary>
	public static string SortingOrderOption;
	public static string SortingOrderOption_ByTime;
	public static string SortingOrderOption_ByScrap;
	public static string SortingOrderDescription_ByTime;
	public static string SortingOrderDescription_ByScrap;
	public static string FilterSelection_Any;
	public static string FilterByCalsatiaOption;
	public static string FilterByCalsatiaDescription;
	public static string FilterByCalsatiaDescription_Any;
	public static string FilterByMultiplayerOption;
	public static string FilterByMultiplayerOption_Any;
	public static string FilterByMultiplayerOption_SinglePlayer;
	public static string FilterByMultiplayerOption_Multiplayer;
	public static string FilterByMultiplayerDescription_Any;
	public static string FilterByMultiplayerDescription_SinglePlayer;
	public static string FilterByMultiplayerDescription_Multiplayer;
	
	/// <summary>
	/// A single description for reassigning player input.
	/// </summary>
	public static string ReassignPlayerInputDescription;
	
	/// <summary>
	/// Labels for players, controllers and the keyboard.
	/// </summary>
	public static string PlayerPlusNumber;
	public static string ControllerPlusNumber;
	public static string Keyboard;
	
	/// <summary>
	/// Names and descriptions are held in two separate dictionaries, so a menu type can have an
	/// entry in one and not the other.
	/// </summary>
	public static MyDictionary<MenuTypeEnum, string> MenuNames = new MyDictionary<MenuTypeEnum, string>();
	public static MyDictionary<MenuTypeEnum, string> MenuDescriptions = new MyDictionary<MenuTypeEnum, string>();
	
	/// <summary>
	/// Enum-keyed name tables, created empty here.
	/// </summary>
	public static MyDictionary<WorldType, string> WorldTypeNames = new MyDictionary<WorldType, string>();
	
	public static MyDictionary<MusicType, string> MusicTypeNames = new MyDictionary<MusicType, string>();
	
	/// <summary>
	/// Input display modes have two name tables, one of them labeled for use inside descriptions.
	/// </summary>
	public static MyDictionary<InputDisplayModeEnum, string> InputDisplayModeNames = new MyDictionary<InputDisplayModeEnum, string>();
	public static MyDictionary<InputDisplayModeEnum, string> InputDisplayModeNamesForDescription = new MyDictionary<InputDisplayModeEnum, string>();
	public static MyDictionary<CRTModeEnum, string> CRTModeNames = new MyDictionary<CRTModeEnum, string>();
}
