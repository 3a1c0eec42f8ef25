/*
 * Fills the game's string tables with English text in one straight pass, with no branches or
 * loops. A single override of BaseLocalizer.Localize writes plain fields on holders such as
 * UIStrings, InputStrings, MenuStrings, TutorialStrings and HazardStrings. It also writes
 * enum-keyed entries through indexers such as MenuNames, HazardNames and TutorialNames. Entries
 * that need more than one value go through helper calls (LocalizeInputDisplayMode,
 * ModuleStrings.LocalizeModule, EnemyStrings.SetFullName, LocalizeAchievement). Texts mix numbered
 * brace slots like {0}, which fit composite formatting, with bracketed tokens like [hl], [accept]
 * or [core], which stay verbatim. Order matters in one place: a single statement reads an entry
 * set earlier in the method.
 */
using System;
using UnityEngine;


/// <summary>
/// Derives from BaseLocalizer and adds nothing but the Localize override. The two helpers it calls
/// with no type prefix, LocalizeInputDisplayMode and LocalizeAchievement, must therefore resolve to
/// members of BaseLocalizer or one of its ancestors.
/// </summary>
public class EnglishLocalizer : BaseLocalizer
{
	/// <summary>
	/// Each statement writes one slot and nothing is cleared first, so any entry this method never
	/// assigns keeps whatever value it held before the call. Calling it twice writes the same
	/// values again. Entries written through an indexer, such as MenuNames[...], need their backing
	/// collection to exist before this runs. A null collection there would throw on the first
	/// indexed assignment, and the statements after it would not run.
	/// </summary>
	public override void Localize()
	{
		// These names and the two form labels are bare words with no slots. The tutorial control
		// headings further down label Ogmios, Medusa and Isis as humanoid forms and Manticore,
		// Jormungandr and Phoenix as beast forms. They are still separate fields here, so renaming
		// one does not rename the others or the headings, which spell the names out as literal
		// text.
		UIStrings.Unknown = "Unknown";
		UIStrings.Ogmios = "Ogmios";
		UIStrings.Medusa = "Medusa";
		UIStrings.Isis = "Isis";
		UIStrings.Manticore = "Manticore";
		UIStrings.Jormungandr = "Jormungandr";
		UIStrings.Phoenix = "Phoenix";
		UIStrings.HumanoidForm = "Humanoid form";
		UIStrings.BeastForm = "Beast form";
		// Player and PlayerAbbreviation take the same single slot in a long and a short shape.
		// With 2 in {0} they give "Player 2" and "P2". YouGot reuses the short shape, so the same
		// 2 gives "P2 Received". MenuStrings.PlayerPlusNumber further down holds the same text as
		// Player but is a separate field, so editing one leaves the other unchanged.
		UIStrings.Player = "Player {0}";
		UIStrings.PlayerAbbreviation = "P{0}";
		UIStrings.Stage = "Stage";
		UIStrings.World = "World";
		UIStrings.Worlds = "Worlds";
		UIStrings.Time = "Time";
		UIStrings.Calsatias = "Calsatias";
		UIStrings.Players = "Players";
		UIStrings.Credit = "Credits";
		UIStrings.Collected = "Collected";
		// Two slots in order, for example "Jump" and "Accept" give "Jump or Accept". If this text
		// goes through string.Format with only one argument, the missing {1} raises a
		// FormatException. Surplus arguments are simply ignored.
		UIStrings.XOrY = "{0} or {1}";
		// [startOrEnter] uses square brackets, so composite formatting leaves it untouched; only
		// braces are parsed as slots. The \n splits the prompt into two lines, "Press
		// [startOrEnter]" and "to join in".
		UIStrings.PressStart = "Press [startOrEnter]\nto join in";
		// The slot lands on its own second line, so 9 in {0} gives "Continue?" above "9".
		// PressStartToContinue below carries the same [startOrEnter] token, wrapped in
		// parentheses.
		UIStrings.Continue = "Continue?\n{0}";
		UIStrings.PressStartToContinue = "(Press [startOrEnter] to Continue)";
		UIStrings.GameOver = "Game Over";
		UIStrings.ReinforcementWarning = "Warning";
		// Only the format text is scanned for slots. Whatever fills {0} is inserted as-is, even if
		// it contains braces itself.
		UIStrings.ScreenshotSavedTo = "Screenshot saved to {0}";
		// Uses the short "P{0}" shape, so player 3 reads "P3 Received". ExtraHeart is a separate
		// noun with no slot, so any joining of the two happens in the code that reads them.
		UIStrings.YouGot = "P{0} Received";
		UIStrings.ExtraHeart = "Extra Heart";
		// [accept] is a token, not a slot. Both prompts have no braces, so passing them through
		// string.Format with no arguments would leave them unchanged.
		UIStrings.NextPrompt = "Next: [accept]";
		UIStrings.ClosePrompt = "Close: [accept]";
		// The objective labels and the result labels below are separate fields that share wording.
		// InterceptTheConvoy relates to ConvoyEscaping, ConvoyIntercepted and ConvoyEscaped, and
		// DestroyTheShieldGenerator to GeneratorDestroyed. Nothing here links them, so changing
		// one wording does not change its partner.
		UIStrings.VanquishTheEnemy = "Vanquish The Enemy";
		UIStrings.DestroyAllBuildings = "Destroy All Buildings";
		UIStrings.DestroyTheShieldGenerator = "Destroy The Shield Generator";
		UIStrings.InterceptTheConvoy = "Intercept The Convoy";
		UIStrings.TimeRunningOut = "Time is Running Out";
		UIStrings.ConvoyEscaping = "Convoy Escaping";
		UIStrings.ObjectiveCompleted = "Objective Completed";
		UIStrings.EnemyVanquished = "Enemy Vanquished";
		// {0} sits on the first line ahead of the fixed word. With "Wundanius W" in the slot it
		// reads "Wundanius W Vanquished" and then, on a new line, "Galactic Sector Conquered".
		UIStrings.FinalBossVanquished = "{0} Vanquished\nGalactic Sector Conquered";
		UIStrings.GeneratorDestroyed = "Generator Destroyed";
		UIStrings.ConvoyIntercepted = "Convoy Intercepted";
		UIStrings.Failure = "Failure";
		UIStrings.ConvoyEscaped = "Convoy Escaped";
		// The slot fills the whole first line. "Ice World" gives "Ice World" above "Conquered".
		UIStrings.WorldConquered = "{0}\nConquered";
		// TotalCollectedScrap and FinalTime are separate fields from Collected and Time above,
		// even where the text matches. Changing one does not change the other.
		UIStrings.TotalCollectedScrap = "Total Collected";
		UIStrings.FinalTime = "Time";

		// Ride takes the player number in the short "P{0}" shape, so 1 gives "P1 Ride". The two
		// heat hints have no slots.
		HintStrings.Ride = "P{0} Ride";
		HintStrings.LowHeat = "Low heat";
		HintStrings.Overheat = "Overheat!";

		// Each input action gets a _Short and a _Long label. For most actions both hold the same
		// text, for example Accept, Cancel, Jump and the four directions. Start, OpenMenu,
		// Horizontal and Vertical read longer in the _Long form. Melee, Ranged and the two module
		// actions use the full phrase in both.
		InputStrings.Start_Short = "Start";
		InputStrings.Start_Long = "Start Game";
		InputStrings.OpenMenu_Short = "Menu";
		InputStrings.OpenMenu_Long = "Open Menu";
		InputStrings.Accept_Short = "Accept";
		InputStrings.Accept_Long = "Accept";
		InputStrings.Cancel_Short = "Cancel";
		InputStrings.Cancel_Long = "Cancel";
		InputStrings.Horizontal_Short = "Horizontal";
		InputStrings.Horizontal_Long = "Horizontal Movement";
		InputStrings.Vertical_Short = "Vertical";
		InputStrings.Vertical_Long = "Vertical Movement";
		InputStrings.Up_Short = "Up";
		InputStrings.Up_Long = "Up";
		InputStrings.Down_Short = "Down";
		InputStrings.Down_Long = "Down";
		InputStrings.Left_Short = "Left";
		InputStrings.Left_Long = "Left";
		InputStrings.Right_Short = "Right";
		InputStrings.Right_Long = "Right";
		InputStrings.Jump_Short = "Jump";
		InputStrings.Jump_Long = "Jump";
		InputStrings.Melee_Short = "Melee Attack";
		InputStrings.Melee_Long = "Melee Attack";
		InputStrings.Ranged_Short = "Ranged Attack";
		InputStrings.Ranged_Long = "Ranged Attack";
		InputStrings.Shapeshift_Short = "Shapeshift";
		InputStrings.Shapeshift_Long = "Shapeshift";
		InputStrings.Module1_Short = "Left Module";
		InputStrings.Module1_Long = "Left Module";
		InputStrings.Module2_Short = "Right Module";
		InputStrings.Module2_Long = "Right Module";

		// These binding messages fill slots in order. "Jump" and "Space" in IsNowBound give "Jump
		// is now bound to Space." The single-slot messages take only {0}.
		InputStrings.ChangeBindingDescription = "Change input for {0}.";
		InputStrings.EnterNewBinding = "Enter new input for {0}:";
		InputStrings.IsNowBound = "{0} is now bound to {1}.";
		// The text opens with \n, so when it is appended after another message it starts on a
		// fresh line. [title]...[/title] is markup kept verbatim, not a slot.
		InputStrings.WarningUnbound = "\n[title]Warning[/title]: {0} has become unbound.";
		// Both failure messages put "Could not change input:" on its own first line. The
		// cannot-rebind version takes only {0}, while the already-bound version needs {0} and {1}.
		InputStrings.CouldNotChangeCannotRebind = "Could not change input:\n{0} cannot be reassigned.";
		InputStrings.CouldNotChangeAlreadyBound = "Could not change input:\n{0} is already bound to {1}.";

		// Each MenuTypeEnum key set here gets both a name and a description; there are 18 such
		// pairs. Module and ModuleCodex share the name "Modules" but keep different descriptions,
		// so the menu key, not the label, tells them apart.
		MenuStrings.MenuNames[MenuTypeEnum.Options] = "Options";
		MenuStrings.MenuDescriptions[MenuTypeEnum.Options] = "Change game options.";
		MenuStrings.MenuNames[MenuTypeEnum.VisualOptions] = "Visual Options";
		MenuStrings.MenuDescriptions[MenuTypeEnum.VisualOptions] = "Change language and visual effect options.";
		MenuStrings.MenuNames[MenuTypeEnum.PcOptions] = "PC Options";
		MenuStrings.MenuDescriptions[MenuTypeEnum.PcOptions] = "Change screen mode, resolution, etc.";
		MenuStrings.MenuNames[MenuTypeEnum.AudioOptions] = "Audio Options";
		MenuStrings.MenuDescriptions[MenuTypeEnum.AudioOptions] = "Change music and sound effect options.";
		MenuStrings.MenuNames[MenuTypeEnum.Unlocks] = "Unlocks";
		// [core] appears as an inline token inside the sentence. Shop texts further down use
		// [scrap] instead, so the two tokens stay distinct in every unlock and purchase string.
		MenuStrings.MenuDescriptions[MenuTypeEnum.Unlocks] = "Spend [core] to unlock new modules, character colors and shortcuts.";
		MenuStrings.MenuNames[MenuTypeEnum.InputRemap] = "Configure Controls and Rumble";
		MenuStrings.MenuDescriptions[MenuTypeEnum.InputRemap] = "Change game controls and adjust controller rumble.";
		MenuStrings.MenuNames[MenuTypeEnum.Module] = "Modules";
		MenuStrings.MenuDescriptions[MenuTypeEnum.Module] = "Manage Calsatia modules.";
		MenuStrings.MenuNames[MenuTypeEnum.ReassignInputs] = "Reassign controllers";
		MenuStrings.MenuDescriptions[MenuTypeEnum.ReassignInputs] = "Change players' assigned controllers.";
		MenuStrings.MenuNames[MenuTypeEnum.DataManagement] = "Data management";
		// DataManagementDescription_Disabled further down is built by reading this entry. This
		// assignment must stay ahead of that one, and any edit to this sentence also changes the
		// disabled text.
		MenuStrings.MenuDescriptions[MenuTypeEnum.DataManagement] = "Reset tutorials, preferences or progress.";
		MenuStrings.MenuNames[MenuTypeEnum.Codex] = "Library";
		// The explicit \n forces a break after "achievements,", so the description always shows as
		// two lines, whatever the width of the box.
		MenuStrings.MenuDescriptions[MenuTypeEnum.Codex] = "See unlocked tutorials, achievements,\nartwork, enemies, modules, music, etc.";
		MenuStrings.MenuNames[MenuTypeEnum.Achievements] = "Achievements";
		MenuStrings.MenuDescriptions[MenuTypeEnum.Achievements] = "See all unlocked achievements.";
		MenuStrings.MenuNames[MenuTypeEnum.Artwork] = "Artwork";
		MenuStrings.MenuDescriptions[MenuTypeEnum.Artwork] = "See all unlocked artwork.";
		MenuStrings.MenuNames[MenuTypeEnum.Tutorials] = "Tutorials";
		MenuStrings.MenuDescriptions[MenuTypeEnum.Tutorials] = "Review the game's tutorials.";
		MenuStrings.MenuNames[MenuTypeEnum.ModuleCodex] = "Modules";
		MenuStrings.MenuDescriptions[MenuTypeEnum.ModuleCodex] = "Check the list of unlocked modules.";
		MenuStrings.MenuNames[MenuTypeEnum.MusicTest] = "Music";
		MenuStrings.MenuDescriptions[MenuTypeEnum.MusicTest] = "Listen to the game's music.";
		MenuStrings.MenuNames[MenuTypeEnum.EnemyCodex] = "Enemies";
		MenuStrings.MenuDescriptions[MenuTypeEnum.EnemyCodex] = "Check the list of enemy units you have faced.";
		MenuStrings.MenuNames[MenuTypeEnum.HazardCodex] = "Hazards";
		MenuStrings.MenuDescriptions[MenuTypeEnum.HazardCodex] = "Check the list of hazards you've encountered.";
		MenuStrings.MenuNames[MenuTypeEnum.RunHistory] = "Records";
		MenuStrings.MenuDescriptions[MenuTypeEnum.RunHistory] = "See the record of your previously played games.";

		// The display labels differ from the enum names: Full shows "Scanlines", BlurOnly shows
		// "Blur", and Off shows "None". Renaming a label here does not touch the enum values.
		MenuStrings.CRTModeNames[CRTModeEnum.Full] = "Scanlines";
		MenuStrings.CRTModeNames[CRTModeEnum.BlurOnly] = "Blur";
		MenuStrings.CRTModeNames[CRTModeEnum.Off] = "None";

		// Eden is the one world whose label does not echo its enum name; it displays as "Forest
		// World". The other three keys read as their names plus " World".
		MenuStrings.WorldTypeNames[WorldType.Eden] = "Forest World";
		MenuStrings.WorldTypeNames[WorldType.Ice] = "Ice World";
		MenuStrings.WorldTypeNames[WorldType.Desert] = "Desert World";
		MenuStrings.WorldTypeNames[WorldType.Lava] = "Lava World";

		// Music keys map to display titles that often differ from the key. FinalBoss shows
		// "Wundanius W", MidGameBoss shows "Wundarbot Prototype", and Squad shows "Encounter". The
		// slash in "Main Menu / Spaceship" is literal text.
		MenuStrings.MusicTypeNames[MusicType.City] = "City";
		MenuStrings.MusicTypeNames[MusicType.Credits] = "Credits Roll";
		MenuStrings.MusicTypeNames[MusicType.FinalBoss] = "Wundanius W";
		MenuStrings.MusicTypeNames[MusicType.FinalBossDefeat] = "Game Victory";
		MenuStrings.MusicTypeNames[MusicType.Intro] = "Intro";
		MenuStrings.MusicTypeNames[MusicType.MidGameBoss] = "Wundarbot Prototype";
		MenuStrings.MusicTypeNames[MusicType.MiniBoss] = "Decisive Encounter";
		MenuStrings.MusicTypeNames[MusicType.Battleship] = "Battleship";
		MenuStrings.MusicTypeNames[MusicType.Spaceship] = "Main Menu / Spaceship";
		MenuStrings.MusicTypeNames[MusicType.Squad] = "Encounter";
		MenuStrings.MusicTypeNames[MusicType.WorldMap] = "World Map";

		MenuStrings.Yes = "Yes";
		MenuStrings.No = "No";

		// Each main-menu action here comes as a label plus a description. ExitGame also has a
		// confirmation question. All of them are fixed text with no slots.
		MenuStrings.StartGame = "Start game";
		MenuStrings.StartGameDescription = "Start playing the game.";
		MenuStrings.ContinueSuspend = "Continue";
		MenuStrings.ContinueSuspendDescription = "Resume the suspended game.";
		MenuStrings.ExitGame = "Exit game";
		MenuStrings.ExitGameDescription = "Close the game and exit to desktop.";
		MenuStrings.ExitGameConfirm = "Are you sure you want to exit the game and return to the desktop?";

		// The question and its two answers are separate fields. The answers spell out their effect
		// in parentheses, and the confirmation logic itself lives in whatever code shows them.
		MenuStrings.NewPlayerConfirmation_Description = "Is this your first time playing Calsatias?";

		MenuStrings.NewPlayerConfirmation_Yes = "Yes (Reset tutorials and continue)";
		MenuStrings.NewPlayerConfirmation_No = "No (Continue without resetting tutorials)";
		MenuStrings.StartPlayerOption = "Start player";
		// The "1 credit" in this description is fixed text; nothing in this method ties it to an
		// actual cost.
		MenuStrings.StartPlayerDescription = "Spend 1 credit to add a new player with this controller.";
		// Two slots in order, with a \n before the second sentence. 1 and "Keyboard" give "Player
		// 1 is already using Keyboard." followed by the Start instruction on the next line.
		MenuStrings.ControllerInUse = "Player {0} is already using {1}.\nPress Start on a different controller.";
		// The whole title is wrapped in [hl] markup around two slots. 1 and 3 give "[hl]1 /
		// 3[/hl]".
		MenuStrings.CalsatiaSelectTitle = "[hl]{0} / {1}[/hl]";
		MenuStrings.UnknownDescription = "No data";
		// These describe climbing through direction tokens such as [up-forward] and [up], which
		// stay verbatim. UnknownDescription above is the fallback text with no slot.
		MenuStrings.OgmiosDescription = "Climb structure edges, in either humanoid or beast form, with [up-forward].";
		MenuStrings.MedusaDescription = "Climb structure surfaces, in beast form, with [up].";
		MenuStrings.IsisDescription = "Heat mechanic requires balanced use of forms. Fly in beast form with [up].";
		// The enabled text takes a tier number in {0}, so 2 gives "Start game at a tier 2 world."
		// The _Disabled variant has no slot.
		MenuStrings.ShortcutDescription = "Start game at a tier {0} world.";
		MenuStrings.ShortcutDescription_Disabled = "This world's coordinates haven't been unlocked yet.";
		MenuStrings.Resume = "Resume";
		MenuStrings.ResumeDescription = "Resume play.";
		MenuStrings.Controls = "Show controls";
		MenuStrings.ControlsDescription = "Show universal and Calsatia-specific controls.";
		MenuStrings.MainMenuOption = "Main menu";
		MenuStrings.MainMenuDescription = "Go back to the main menu.";
		MenuStrings.MainMenuConfirmation = "Are you sure you want to return to the main menu?";
		MenuStrings.LoseProgressWarning = "The current game's progress will be lost.";
		MenuStrings.SoldOut = "Sold out.";
		// The _Seen title adds a cost in {1} after the tier in {0}, while the _Unseen title has
		// the tier only. With 3 and 40, _Seen gives "[hl]World Tier 3 Coordinates[/hl]
		// (40[core])". Passing the same two arguments to _Unseen through string.Format would just
		// ignore the cost.
		MenuStrings.UnlockShortcutDescriptionTitle_Seen = "[hl]World Tier {0} Coordinates[/hl] ({1}[core])";
		MenuStrings.UnlockShortcutDescriptionTitle_Unseen = "[hl]World Tier {0} Coordinates[/hl]";
		MenuStrings.UnlockShortcutDescription_Seen = "Allows you to start a game from a tier {0} world.";
		// Both shortcut descriptions take only the tier number, so 4 gives "You need to reach a
		// tier 4 world to unlock this."
		MenuStrings.UnlockShortcutDescription_Unseen = "You need to reach a tier {0} world to unlock this.";
		// Tier first, then cost. 3 and 40 give "Unlock [hl]World Tier 3 Coordinates[/hl] for
		// 40[core]?".
		MenuStrings.UnlockShortcutConfirmation = "Unlock [hl]World Tier {0} Coordinates[/hl] for {1}[core]?";
		// The slots are color number, Calsatia name and cost, in that order. For example, 2,
		// "Medusa", 50 gives "Color 2 for Medusa (50[core])".
		MenuStrings.UnlockCalsatiaColorDescriptionTitle = "[hl]Color {0} for {1}[/hl] ({2}[core])";
		// Only one slot here, the Calsatia name, so "Isis" gives "Unlocks a color for Isis."
		// followed by the selection hint with its [up] and [down] tokens.
		MenuStrings.UnlockCalsatiaColorDescription = "Unlocks a color for {0}. Select a color with [up] and [down] during Calsatia selection.";
		// Uses the same three slots in the same order as the title above it.
		MenuStrings.UnlockCalsatiaColorConfirmation = "Unlock [hl]Color {0} for {1}[/hl] for {2}[core]?)";

		MenuStrings.On = "On";
		MenuStrings.Off = "Off";

		// Settings come in label and description pairs. The labels are short menu captions and the
		// descriptions are the help lines, with \n wherever a forced break is wanted.
		MenuStrings.MusicOption = "Music";
		MenuStrings.MusicDescription = "Enable or disable music.";
		MenuStrings.MusicVolumeOption = "Music Volume";
		MenuStrings.MusicVolumeDescription = "Adjust the volume of the background music.";
		MenuStrings.SoundEffectsVolumeOption = "Sound FX Volume";
		MenuStrings.SoundEffectsVolumeDescription = "Adjust the volume of sound effects.";
		MenuStrings.ScreenShakeOption = "Screen Shake";
		MenuStrings.ScreenShakeDescription = "Adjust how much the screen will\nvibrate due to explosions, etc.";
		MenuStrings.WarningColor = "Warning Color";
		// The colors offered for this setting are named further down (White through Blue) as
		// separate fields. This description has no slot and does not list them.
		MenuStrings.WarningColorDescription = "Change the color for attack warnings, enemy bullet outlines, etc. Useful for colorblind people.";
		MenuStrings.VibrationOption = "Rumble";
		MenuStrings.VibrationDescription = "Adjust the intensity of the controller's haptic feedback.";
		MenuStrings.FlashIntensityOption = "Flash Intensity";
		MenuStrings.FlashIntensityDescription = "Adjust the intensity of effects such as lightning flashes, etc. Reduce this if you're photosensitive.";
		MenuStrings.CRTFilterOption = "CRT filter";
		MenuStrings.CRTFilterDescription = "Change the effect that simulates\nan old CRT screen.";
		MenuStrings.DamageNumbersOption = "Damage Numbers";
		MenuStrings.DamageNumbersDescription = "Show damage received and healed as numbers.";

		MenuStrings.LanguageOption = "Language";
		// ThisLanguage holds this locale's own name, "English", while LanguageOption is the
		// caption of the setting.
		MenuStrings.ThisLanguage = "English";
		MenuStrings.LanguageDescription = "Change the game's language.";

		MenuStrings.FullScreenOption = "Display Mode";
		// The four display mode labels this setting chooses between are assigned further down,
		// from ExclusiveFullScreen to Windowed.
		MenuStrings.FullScreenDescription = "Select screen display mode (e.g. windowed or full screen).";

		MenuStrings.ChangeResolutionOption = "Resolution";
		MenuStrings.ChangeResolutionDescription = "Change the game's display resolution.";

		MenuStrings.VSyncOption = "VSync";
		MenuStrings.VSyncDescription = "Synchronize frame updates with your display\nto avoid screen tearing.";

		MenuStrings.FPSCapOption = "FPS Cap";
		MenuStrings.FPSCapDescription = "Limit maximum frames per second.";
		// Uncapped is the label for the no-limit choice of the FPS cap setting. It is a plain word
		// with no slot.
		MenuStrings.Uncapped = "Uncapped";

		MenuStrings.FPSDisplayOption = "FPS Display";
		MenuStrings.FPSDisplayDescription = "Display frames per second counter.";

		MenuStrings.LongestFrameTimeDisplayOption = "Frame Time Display";
		MenuStrings.LongestFrameTimeDisplayDescription = "Display longest time elapsed between two consecutive frames.";

		// This message is a shared single-line notice with no slot.
		MenuStrings.CanOnlyChangeFromMainMenu = "You can only change this from the main menu.";

		MenuStrings.InputDisplayModeOption = "Input Display";
		// Two slots, with {1} on a new line inside parentheses; whatever fills {0} ends the first
		// line.
		MenuStrings.InputDisplayModeDescription = "Display input prompts as {0}\n({1}).";
		// One call per InputDisplayModeEnum value set here, six in all, each with a short label
		// and a lowercase phrase. How the two texts are stored is decided inside
		// LocalizeInputDisplayMode.
		LocalizeInputDisplayMode(InputDisplayModeEnum.Actions, "Actions", "actions");
		LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_Autodetect, "Autodetect", "default buttons");
		LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_Keyboard, "Keys", "keys");
		LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_XBox, "XBox", "XBox buttons");
		LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_PS4, "PlayStation", "PlayStation buttons");
		LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_Nintendo, "Switch", "Switch buttons");

		// Six color names, each a separate field. Adding a color needs a new field, not a table
		// entry.
		MenuStrings.White = "White";
		MenuStrings.Red = "Red";
		MenuStrings.Orange = "Orange";
		MenuStrings.Yellow = "Yellow";
		MenuStrings.Green = "Green";
		MenuStrings.Blue = "Blue";

		// Built by joining two strings at run time, so it reads "Reset tutorials, preferences or
		// progress." and then, on a new line, "You can only do this from the main menu." It reads
		// the MenuDescriptions entry set earlier, so moving this line above that assignment would
		// read a stale or missing value.
		MenuStrings.DataManagementDescription_Disabled = MenuStrings.MenuDescriptions[MenuTypeEnum.DataManagement] + "\nYou can only do this from the main menu.";
		// Each reset action has a label, a description and a confirmation. The save deletion
		// confirmation wraps its first word in [red] markup.
		MenuStrings.ResetTutorials = "Reset tutorials";
		MenuStrings.ResetTutorialsDescription = "Reset the tutorials, so that they appear again the next time you play.";
		MenuStrings.ResetTutorialsConfirmation = "Are you sure you want to reset all tutorials?";
		MenuStrings.ResetPreferences = "Reset preferences";
		MenuStrings.ResetPreferencesDescription = "Reset preferences to their default values.";
		MenuStrings.ResetPreferencesConfirmation = "Are you sure you want reset your preferences?";
		MenuStrings.DeleteSave = "Delete save";
		MenuStrings.DeleteSaveDescription = "Delete your savegame, including everything unlocked so far. Use with care!";
		MenuStrings.DeleteSaveConfirmation = "[red]WARNING![/red] Are you sure you want to delete your save? This cannot be undone!";
		MenuStrings.ShowPatchNotesDescription = "Show [hl]version[/hl] update notes.";

		// Shop titles price things in [scrap] rather than [core]. With 30 in {0} this gives
		// "[hl]Repair[/hl] (30[scrap])".
		MenuStrings.RepairDescriptionTitle = "[hl]Repair[/hl] ({0}[scrap])";
		MenuStrings.RepairDescription = "Restore one heart.";
		// Player number first, then cost. 2 and 100 give "[hl]Revive P2[/hl] (100[scrap])". The
		// description and the confirmation take only the player number.
		MenuStrings.RevivePlayerDescriptionTitle = "[hl]Revive P{0}[/hl] ({1}[scrap])";
		MenuStrings.RevivePlayerDescription = "Return player {0} to life.";
		MenuStrings.RevivePlayerConfirmation = "Revive player {0}?";
		// Only the title carries a price slot; the description and the confirmation are fixed.
		MenuStrings.BuyCreditDescriptionTitle = "[hl]Buy Credit[/hl] ({0}[scrap])";
		MenuStrings.BuyCreditDescription = "Purchase one more chance to continue.";
		MenuStrings.BuyCreditConfirmation = "Purchase one credit?";
		// Suspend has a normal description and a _Disabled one. Which one is shown is decided by
		// the code that reads them.
		MenuStrings.Suspend = "Suspend";
		MenuStrings.SuspendDescription = "Create a temporary save file and exit to menu.";
		MenuStrings.SuspendDescription_Disabled = "Temporarily suspend the game. Can only be used from the spaceship.";

		// Proceed is one label shared by two destinations, each with its own description. Back
		// follows the same label and description pattern.
		MenuStrings.Proceed = "Proceed";
		MenuStrings.ReturnToMapDescription = "Return to the map.";
		MenuStrings.ProceedToNextWorldDescription = "Proceed to the next world.";
		MenuStrings.Back = "Back";
		MenuStrings.BackDescription = "Return to the previous menu.";
		// The three tutorial labels each wrap one slot. "Ogmios" in DisplayCalsatiaTutorialName
		// gives "Calsatia: Ogmios".
		MenuStrings.DisplayCalsatiaTutorialName = "Calsatia: {0}";
		MenuStrings.DisplayTutorialOption = "Display tutorial: {0}";
		MenuStrings.DisplayCalsatiaTutorialOption = "Display Calsatia tutorial: {0}";

		// These four mode labels are plain text. The setting that uses them is FullScreenOption,
		// described above.
		MenuStrings.ExclusiveFullScreen = "Exclusive Full Screen";
		MenuStrings.FullScreenWindow = "Full Screen Window";
		MenuStrings.MaximizedWindow = "Maximized Window";
		MenuStrings.Windowed = "Windowed";

		// The slot comes first and the toggle hint follows. "Humanoid form" gives "Humanoid form
		// (press [accept] to toggle)."
		MenuStrings.FormTogglePrompt = "{0} (press [accept] to toggle).";

		// Three fixed messages for a music track: play, stop and locked. None has a slot.
		MenuStrings.MusicTrackDescription_Play = "Press [accept] to start playing.";
		MenuStrings.MusicTrackDescription_Stop = "Press [accept] to stop playback.";
		MenuStrings.MusicTrackDescription_Locked = "This track hasn't played during the game yet.";

		// The credits entry has an enabled and a _Disabled description, the same pattern used for
		// other main-menu-only actions.
		MenuStrings.SeeCredits = "Credits";
		MenuStrings.SeeCreditsDescription = "Watch the game's credits.";
		MenuStrings.SeeCreditsDescription_Disabled = "Can only be selected from the main menu.";

		// Slot 0 is the Calsatia name for both the full and the in-game artwork entries.
		MenuStrings.FullArtworkName = "Full Artwork ({0})";
		MenuStrings.FullArtworkDescription = "Show full artwork for {0}.";
		// Slot 0 is the remaining count and slot 1 is the Calsatia name. For example, 3 and "Isis"
		// give "Unlock 3 more Isis achievements to unlock."
		MenuStrings.FullArtworkDescription_Locked = "Unlock {0} more {1} achievements to unlock.";
		// Each uses one slot, the Calsatia name. "Isis" gives "Game Artwork (Isis)" and, for the
		// locked text, "Complete the game with Isis to unlock."
		MenuStrings.PixelArtworkName = "Game Artwork ({0})";
		MenuStrings.PixelArtworkDescription = "Show in-game artwork for {0}.";
		MenuStrings.PixelArtworkDescription_Locked = "Complete the game with {0} to unlock.";
		// Both control hints are made only of tokens after the caption, [modl] and [modr], with no
		// slots.
		MenuStrings.ArtworkControls_Zoom = "Zoom: [modl][modr]";
		MenuStrings.ArtworkControls_Palette = "Palette: [modl][modr]";

		// Slot 0 is the destroyed count, slot 1 the Calsatias it destroyed and slot 2 the pilots.
		// The text always uses plural nouns, whatever the counts are.
		MenuStrings.EnemyCodexEntryDescription = "You've destroyed {0}.\nIt has destroyed {1} Calsatias and {2} pilots.";
		// The unknown text is a fixed fallback, used in place of the three-slot entry description
		// above.
		MenuStrings.EnemyCodexEntryDescription_Unknown = "Defeat this enemy to learn more.";

		// ByScrap's label is nothing but the [scrap] token, so its visible text depends on how
		// that token is rendered. ByTime is plain text.
		MenuStrings.SortingOrderOption = "Order";
		MenuStrings.SortingOrderOption_ByScrap = "[scrap]";
		MenuStrings.SortingOrderOption_ByTime = "Time";
		MenuStrings.SortingOrderDescription_ByScrap = "Sort records by total collected [scrap].";
		MenuStrings.SortingOrderDescription_ByTime = "Sort records by completion time (only games that completed all worlds).";
		// FilterSelection_Any and FilterByMultiplayerOption_Any hold the same word but are
		// separate fields.
		MenuStrings.FilterSelection_Any = "Any";
		MenuStrings.FilterByCalsatiaOption = "Calsatia";
		// One slot, the Calsatia name: "Medusa" gives "Display records where only Medusa was
		// used." The _Any variant has no slot.
		MenuStrings.FilterByCalsatiaDescription = "Display records where only {0} was used.";
		MenuStrings.FilterByCalsatiaDescription_Any = "Display all records, regardless of Calsatias used.";
		MenuStrings.FilterByMultiplayerOption = "Players";
		MenuStrings.FilterByMultiplayerOption_Any = "Any";
		MenuStrings.FilterByMultiplayerOption_SinglePlayer = "Single Player";
		MenuStrings.FilterByMultiplayerOption_Multiplayer = "Multiplayer";
		MenuStrings.FilterByMultiplayerDescription_Any = "Display all records regardless of player count.";
		MenuStrings.FilterByMultiplayerDescription_SinglePlayer = "Show only single player records.";
		MenuStrings.FilterByMultiplayerDescription_Multiplayer = "Show only multiplayer records.";

		// [hl]Start[/hl] is markup around a literal word, not an input token. Player 2 gives a
		// two-line prompt ending "to assign it to player 2."
		MenuStrings.ReassignPlayerInputDescription = "Press [hl]Start[/hl] on a controller\nto assign it to player {0}.";
		// Two numbered labels and one plain one; 1 in ControllerPlusNumber gives "Controller 1".
		MenuStrings.PlayerPlusNumber = "Player {0}";
		MenuStrings.ControllerPlusNumber = "Controller {0}";
		MenuStrings.Keyboard = "Keyboard";

		// Unlocking prices in [core] while buying and selling price in [scrap]; in each, {0} comes
		// before the {1} amount. "Dash" and 60 give "[hl]Dash[/hl] (60[core])" for the unlock
		// title.
		ModuleStrings.UnlockModuleDescriptionTitle = "[hl]{0}[/hl] ({1}[core])";
		ModuleStrings.UnlockModuleConfirmation = "Unlock [hl]{0}[/hl] for {1}[core]?";
		ModuleStrings.BuyModuleDescriptionTitle = "[hl]{0}[/hl] ({1}[scrap])";
		ModuleStrings.BuyModuleConfirmation = "Buy [hl]{0}[/hl] for {1}[scrap]?";
		// SellModuleDescription is the generic drop hint. SellModuleDescriptionSpecific fills in a
		// module name and an amount.
		ModuleStrings.SellModuleDescriptionTitle = "Sell module";
		ModuleStrings.SellModuleDescription = "Drop a module here to sell it.";
		ModuleStrings.SellModuleDescriptionSpecific = "Sell [hl]{0}[/hl] for {1}[scrap].";
		ModuleStrings.SellModuleConfirmation = "Sell [hl]{0}[/hl] for {1}[scrap]?";
		// Both slot descriptions take one value, the form name, in [hl] markup. "beast" gives
		// "...install it on your [hl]beast[/hl] form." The storage description has no slot.
		ModuleStrings.EmptySlotTitle_PlayerActive = "Active Slot";
		ModuleStrings.EmptySlotDescription_PlayerActive = "Drop an [hl]active module[/hl] here to install it on your [hl]{0}[/hl] form.";
		ModuleStrings.EmptySlotTitle_PlayerPassive = "Passive Slot";
		ModuleStrings.EmptySlotDescription_PlayerPassive = "Drop a [hl]passive module[/hl] here to install it on your [hl]{0}[/hl] form.";
		ModuleStrings.EmptySlotDescription_Storage = "Drop an unused module here to share it with other players.";
		// Short tab-style captions; Navigation reads "Go".
		ModuleStrings.Buy = "Buy";
		ModuleStrings.Sell = "Sell";
		ModuleStrings.Storage = "Storage";
		ModuleStrings.Navigation = "Go";
		ModuleStrings.SelectActiveModule = "Select an Active Module";
		ModuleStrings.SelectPassiveModule = "Select a Passive Module";
		ModuleStrings.LockedModuleDescription = "This module is still locked.";
		ModuleStrings.UnseenModuleDescription = "Obtain this module during play to learn more about it.";

		// FormType.None carries the overview text for a module. Six modules here also get Humanoid
		// and Beast entries with their own names and descriptions: BeamSword, RocketHammer,
		// BoomerangBlade, MindControlField, Lightning and GatlingGun. Per-form names can differ
		// from the overview name, as with "Sword beam" here.
		ModuleStrings.LocalizeModule(ModuleEnum.BeamSword, FormType.None, "Beam sword", "Humanoid: Powerful sword attack.\nBeast: Long-range beam attack.");
		ModuleStrings.LocalizeModule(ModuleEnum.BeamSword, FormType.Humanoid, "Beam sword", "Devastate enemies and structures with a beam sword.");
		ModuleStrings.LocalizeModule(ModuleEnum.BeamSword, FormType.Beast, "Sword beam", "Annihilate enemies with a beam cannon.");

		ModuleStrings.LocalizeModule(ModuleEnum.RocketHammer, FormType.None, "Rocket hammer", "Humanoid: Demolishing hammer attack.\nBeast: Homing missile attack.");
		ModuleStrings.LocalizeModule(ModuleEnum.RocketHammer, FormType.Humanoid, "Rocket hammer", "Demolish structures and enemies with a hammer.");
		ModuleStrings.LocalizeModule(ModuleEnum.RocketHammer, FormType.Beast, "Hammer rockets", "Fire eight homing rockets.");

		ModuleStrings.LocalizeModule(ModuleEnum.BoomerangBlade, FormType.None, "Boomerang blade", "Humanoid: Ranged boomerang attack.\nBeast: Melee dashing attack.");
		ModuleStrings.LocalizeModule(ModuleEnum.BoomerangBlade, FormType.Humanoid, "Blade boomerang", "Throw a bladed boomerang that slices through enemies.");
		ModuleStrings.LocalizeModule(ModuleEnum.BoomerangBlade, FormType.Beast, "Boomerang blade", "Dash and slice through enemies with a mouth-held blade.");

		// Most modules get only a FormType.None entry.
		ModuleStrings.LocalizeModule(ModuleEnum.ForceField, FormType.None, "Force field", "Momentarily makes you invulnerable and blocks enemy bullets.");
		ModuleStrings.LocalizeModule(ModuleEnum.MindControlField, FormType.None, "Mind control", "Forces enemies to fight for you for a while.");
		ModuleStrings.LocalizeModule(ModuleEnum.MindControlField, FormType.Humanoid, "Mind control", "Throw a grenade that forces enemies to fight for you.");
		ModuleStrings.LocalizeModule(ModuleEnum.MindControlField, FormType.Beast, "Mind control", "Deploys a field that forces enemies to fight for you.");
		ModuleStrings.LocalizeModule(ModuleEnum.PetrifyingBeam, FormType.None, "Petrifying beam", "Beam that temporarily turns enemies to stone.");
		ModuleStrings.LocalizeModule(ModuleEnum.Flamethrower, FormType.None, "Flamethrower", "Burn enemies and structures with a jet of flames.");
		ModuleStrings.LocalizeModule(ModuleEnum.FreezeGun, FormType.None, "Freezing blast", "Freeze enemies with a jet of cold.");
		ModuleStrings.LocalizeModule(ModuleEnum.Lightning, FormType.None, "Lightning", "Humanoid: Cast lightning around you.\nBeast: Cast lightning in front of you.");
		ModuleStrings.LocalizeModule(ModuleEnum.Lightning, FormType.Humanoid, "Lightning coil", "Electrocute enemies around you with an electric coil.");
		ModuleStrings.LocalizeModule(ModuleEnum.Lightning, FormType.Beast, "Lightning breath", "Electrocute enemies in front of you with an electric breath.");
		ModuleStrings.LocalizeModule(ModuleEnum.GatlingGun, FormType.None, "Gatling Gun", "Humanoid: Fire a gatling in front of you.\nBeast: Fire a gatling in a spread.");
		ModuleStrings.LocalizeModule(ModuleEnum.GatlingGun, FormType.Humanoid, "Gatling Gun", "Deploy a gatling gun to annihilate enemies in front of you.");
		ModuleStrings.LocalizeModule(ModuleEnum.GatlingGun, FormType.Beast, "Spread Gatling", "Deploy a gatling gun to fire in a spread around you.");
		ModuleStrings.LocalizeModule(ModuleEnum.Dash, FormType.None, "Dash", "Quickly dash in any direction, on the ground or midair.");
		// The module's display name and the "10 seconds" in its text are fixed strings. Nothing in
		// this method sets or checks the rewind length, so changing the text leaves behavior as it
		// is.
		ModuleStrings.LocalizeModule(ModuleEnum.Rewind, FormType.None, "Delta 10", "Rewind your Calsatia's last 10 seconds, including hearts and ammo.");
		ModuleStrings.LocalizeModule(ModuleEnum.Teleport, FormType.None, "Teleport", "Instantly transport a short distance in any direction.");
		ModuleStrings.LocalizeModule(ModuleEnum.ProjectileDetonation, FormType.None, "Remote detonation", "Remotely command your projectiles to explode.");
		ModuleStrings.LocalizeModule(ModuleEnum.MultiJump, FormType.None, "Triple jump", "Jump two more times in midair.");
		// Hover and Water propeller embed the [jmp] token inside their descriptions. It passes
		// through formatting unchanged like the other bracketed tokens.
		ModuleStrings.LocalizeModule(ModuleEnum.Hover, FormType.None, "Hover", "Hold [jmp] to slow your descent while in midair.");
		ModuleStrings.LocalizeModule(ModuleEnum.Spread, FormType.None, "Burst", "Shoot a spread of three projectiles at a time.");
		ModuleStrings.LocalizeModule(ModuleEnum.HighJump, FormType.None, "High jump", "Increase jump height.");
		ModuleStrings.LocalizeModule(ModuleEnum.Homing, FormType.None, "Homing", "Your projectiles home onto enemies.");
		ModuleStrings.LocalizeModule(ModuleEnum.SensorScramble, FormType.None, "Sensor scrambler", "Map: Enemies can't see you.\nBattle: Missiles can't home onto you.");
		ModuleStrings.LocalizeModule(ModuleEnum.LongRangeSensors, FormType.None, "Long range sensors", "Increases your map vision range.");
		ModuleStrings.LocalizeModule(ModuleEnum.WaterTurbines, FormType.None, "Water propeller", "Move freely through water on both map and battle (hold [jmp]).");
		ModuleStrings.LocalizeModule(ModuleEnum.IncendiaryMelee, FormType.None, "Incendiary strikes", "Your melee attacks ignite enemies and structures.");
		ModuleStrings.LocalizeModule(ModuleEnum.IncendiaryRanged, FormType.None, "Incendiary ammo", "Your projectiles ignite enemies and structures.");
		ModuleStrings.LocalizeModule(ModuleEnum.PoisonMelee, FormType.None, "Acid blades", "Your melee attacks coat enemies with acid.");
		ModuleStrings.LocalizeModule(ModuleEnum.PoisonRanged, FormType.None, "Acid ammo", "Your projectiles coat enemies with acid.");
		// The "9 seconds" in both doom descriptions is fixed text; this method sets no timing.
		ModuleStrings.LocalizeModule(ModuleEnum.DoomMelee, FormType.None, "Doom blades", "Your melee attacks deal huge damage 9 seconds after hitting.");
		ModuleStrings.LocalizeModule(ModuleEnum.DoomRanged, FormType.None, "Doomed ammo", "Your projectiles deal huge damage 9 seconds after hitting.");
		ModuleStrings.LocalizeModule(ModuleEnum.ReflectMelee, FormType.None, "Reflecting blades", "Your melee attacks reflect projectiles back to enemies.");
		ModuleStrings.LocalizeModule(ModuleEnum.Resonance, FormType.None, "Resonance", "Your projectiles deal damage to structures.");
		ModuleStrings.LocalizeModule(ModuleEnum.GunDrone, FormType.None, "Gun Drone", "Autonomous flying drone that shoots at enemies.");
		ModuleStrings.LocalizeModule(ModuleEnum.FlameDrone, FormType.None, "Flame Drone", "Autonomous flying drone that incinerates enemies.");
		ModuleStrings.LocalizeModule(ModuleEnum.FreezeDrone, FormType.None, "Freeze Drone", "Autonomous flying drone that freezes enemies.");
		ModuleStrings.LocalizeModule(ModuleEnum.PoisonDrone, FormType.None, "Acid Drone", "Autonomous flying drone that sprays acid.");
		ModuleStrings.LocalizeModule(ModuleEnum.BeamDrone, FormType.None, "Beam Drone", "Autonomous flying drone that shoots a laser beam at enemies.");

		// HazardNames gets an entry for HazardEnum.None, but HazardDescriptions does not.
		// UnknownHazardDescription is a separate field, not a table entry.
		HazardStrings.Hazards = "Hazards:";
		HazardStrings.HazardNames[HazardEnum.None] = "None";
		HazardStrings.HazardNames[HazardEnum.Fog] = "Fog";
		HazardStrings.HazardNames[HazardEnum.GravityStorm] = "Gravity Anomaly";
		HazardStrings.HazardNames[HazardEnum.IceStorm] = "Ice Storm";
		HazardStrings.HazardNames[HazardEnum.LightningStorm] = "Lightning Storm";
		HazardStrings.HazardNames[HazardEnum.Magnetic] = "Magnetic Field";
		HazardStrings.HazardNames[HazardEnum.Quicksand] = "Quicksand";
		HazardStrings.HazardNames[HazardEnum.ShapeshiftLock] = "Ion Storm";
		HazardStrings.HazardNames[HazardEnum.Volcanic] = "Volcanic Activity";
		HazardStrings.HazardNames[HazardEnum.Wormhole] = "Wormhole";
		// Each description highlights the hazard's wording with [hl] markup. The words inside the
		// highlight need not match the name above: the IceStorm description highlights "ice
		// storm", while the ShapeshiftLock entry is named "Ion Storm" and its description
		// highlights "ionic storm".
		HazardStrings.HazardDescriptions[HazardEnum.Fog] = "A dense [hl]fog[/hl] limits your vision range. If your pilot is ejected, enemies won't be able to see them.";
		HazardStrings.HazardDescriptions[HazardEnum.GravityStorm] = "A [hl]gravity anomaly[/hl] periodically turns you and your enemies weightless or very heavy.";
		HazardStrings.HazardDescriptions[HazardEnum.IceStorm] = "An [hl]ice storm[/hl] blows frozen wind gusts that can freeze both you and your enemies.";
		HazardStrings.HazardDescriptions[HazardEnum.LightningStorm] = "An [hl]electric storm[/hl] periodically shoots lightning bolts.";
		HazardStrings.HazardDescriptions[HazardEnum.Magnetic] = "A [hl]magnetic field[/hl] causes you and your enemies to attract or repel projectiles.";
		HazardStrings.HazardDescriptions[HazardEnum.Quicksand] = "You and your enemies sink in [hl]quicksand[/hl], and are destroyed if completely submerged.";
		HazardStrings.HazardDescriptions[HazardEnum.ShapeshiftLock] = "An [hl]ionic storm[/hl] prevents shapeshifting and periodically forces involuntary shapeshifts.";
		HazardStrings.HazardDescriptions[HazardEnum.Volcanic] = "The planet's [hl]volcanic activity[/hl] causes lava geysers to appear on the surface.";
		HazardStrings.HazardDescriptions[HazardEnum.Wormhole] = "A periodically appearing [hl]wormhole[/hl] teleports anything that touches either portal to the other one.";
		HazardStrings.UnknownHazardDescription = "You haven't encountered this planetary hazard yet.";
		// Six frequency words with no slots, in order of meaning from Rarely up to Constantly.
		HazardStrings.Rarely = "Rarely";
		HazardStrings.Infrequently = "Infrequently";
		HazardStrings.Occasionally = "Occasionally";
		HazardStrings.Frequently = "Frequently";
		HazardStrings.VeryFrequently = "Very Frequently";
		HazardStrings.Constantly = "Constantly";

		// A chained assignment: each assignment yields the value it stores, so all eight
		// TutorialType keys on this line end up with the same text, "Controls".
		TutorialStrings.TutorialNames[TutorialType.RightJoyConControls] = TutorialStrings.TutorialNames[TutorialType.SwitchControllerProControls] = TutorialStrings.TutorialNames[TutorialType.LeftJoyConControls] = TutorialStrings.TutorialNames[TutorialType.DualJoyConControls] = TutorialStrings.TutorialNames[TutorialType.HandheldControls] = TutorialStrings.TutorialNames[TutorialType.GamepadControlsTutorial_NextPage] = TutorialStrings.TutorialNames[TutorialType.KeyboardControlsTutorial_NextPage] = TutorialStrings.TutorialNames[TutorialType.ControlsTutorial_NextPage] = "Controls";
		TutorialStrings.TutorialNames[TutorialType.AutoSelectCalsatia] = "Calsatia Controls";
		TutorialStrings.TutorialNames[TutorialType.BeastForm] = "Beast Form";
		TutorialStrings.TutorialNames[TutorialType.Climb] = "Climbing";
		TutorialStrings.TutorialNames[TutorialType.Eject] = "Eject";
		TutorialStrings.TutorialNames[TutorialType.UniversalControls] = "Universal Controls";
		TutorialStrings.TutorialNames[TutorialType.Hazards] = "Hazards";
		TutorialStrings.TutorialNames[TutorialType.Intro] = "Welcome";
		TutorialStrings.TutorialNames[TutorialType.AutoSelectInput_EnsureController] = "Controls (Gamepad)";
		TutorialStrings.TutorialNames[TutorialType.KeyboardControls] = "Controls (Keyboard)";
		TutorialStrings.TutorialNames[TutorialType.MapMovement] = "Map: Movement";
		TutorialStrings.TutorialNames[TutorialType.MapShield] = "Map: Planetary Shield";
		TutorialStrings.TutorialNames[TutorialType.MapBonuses] = "Map: Bonuses";
		TutorialStrings.TutorialNames[TutorialType.MapEnemies] = "Map: Enemies";
		TutorialStrings.TutorialNames[TutorialType.MapExit] = "Map: Conquest";
		TutorialStrings.TutorialNames[TutorialType.Modules] = "Modules";
		TutorialStrings.TutorialNames[TutorialType.Objectives] = "Objectives";
		TutorialStrings.TutorialNames[TutorialType.Spaceship] = "Spaceship";
		TutorialStrings.TutorialNames[TutorialType.Ultimate] = "Ultimate Attack";
		TutorialStrings.TutorialNames[TutorialType.Unlocks] = "Unlockables";
		// Current page and page count in order: 2 and 5 give "Page 2/5".
		TutorialStrings.PageCount = "Page {0}/{1}";
		TutorialStrings.UnknownTutorialDescription = "You haven't seen this tutorial yet.";

		// \n\n makes blank lines between paragraphs. [forward] sits between two [hl] parts as a
		// separator token, not a slot.
		TutorialStrings.IntroTutorial = "Welcome to Calsatias.\n\nTo review any of the tutorials you've already seen, like this very one, select [hl]Library[/hl] [forward] [hl]Tutorials[/hl] from the main menu, or from the pause menu.\n\nNow, select a Calsatia.";
		// The map tutorial texts have no slots. [hl] marks the key terms and \n\n separates
		// paragraphs.
		TutorialStrings.MapTutorial_Turns = "Movement in the [hl]World Map[/hl] is [hl]turn-based[/hl]; enemies only move when you do.\n\nAlways keep this in mind, and [hl]plan[/hl] your every move carefully.";
		TutorialStrings.MapTutorial_Shield = "The [hl]Planetary Shield[/hl] will advance every few turns, pushing you forward. If it covers the whole planet, you will be destroyed.";
		TutorialStrings.MapTutorial_EasyTerrain = "You move faster on [hl]flat terrain[/hl] and [hl]roads[/hl].";
		TutorialStrings.MapTutorial_HardTerrain = "You move slower on [hl]rough terrain[/hl] and [hl]water[/hl].";
		TutorialStrings.MapTutorial_ResistanceBar = "Your overall objective is to deplete the [hl]Planetary Resistance Bar[/hl].";
		TutorialStrings.MapTutorial_Cities = "Destroy [hl]Enemy Settlements[/hl] to deplete a large amount of planetary resistance, and set back the planetary shield's advance.";
		TutorialStrings.MapTutorial_Minibosses = "Destroy [hl]Heavy Units[/hl] to deplete a large amount of planetary resistance.";
		TutorialStrings.MapTutorial_Squads = "Destroy [hl]Enemy Squads[/hl] to deplete some planetary resistance, or avoid them altogether.";
		// Both lead-in texts end with a colon, and the bonus entries that follow are separate
		// fields.
		TutorialStrings.MapBonusesTutorial = "When planetary resistance drops below a threshold, help will deploy from orbit:";
		TutorialStrings.MapTutorial_ExtraHeart = "Enter here to receive an extra [hl]Heart Container[/hl] and full repair.";
		TutorialStrings.MapTutorial_FreeActiveModule = "Enter here to receive a free [hl]Active Module[/hl].";
		TutorialStrings.MapTutorial_FreePassiveModule = "Enter here to receive a free [hl]Passive Module[/hl].";
		TutorialStrings.MapExitTutorial = "When planetary resistance drops below the threshold marked with the 'Exit' icon, your [hl]Spaceship[/hl] will land:";
		TutorialStrings.MapExitTutorial_Spaceship = "Board your ship at any time to move on to the next world. You decide whether to leave immediately, or attempt to obtain the remaining bonuses first.";
		TutorialStrings.HazardsTutorial_NewHazard = "You have encountered a new [hl]environmental hazard[/hl]:";
		TutorialStrings.HazardsTutorial_ReferToCodex = "You can check hazards you have encountered from the [hl]Library[/hl] option.";
		// Only literals are joined, so the compiler folds the pieces into one constant. Each piece
		// after the first starts with \n, so the text breaks after "charged, " and after "same
		// time. ", each of which keeps a trailing space.
		TutorialStrings.UltimateTutorial = "When your [hl]Ultimate Attack[/hl]'s Bar is fully charged, " +
			"\nunleash it by pressing [mel] and [rng] at the same time. " +
			"\n\nEach [hl]form[/hl] has a [hl]different[/hl] Ultimate Attack.";
		TutorialStrings.ModuleTutorial_ModuleTypes = "Each of your Calsatia's forms can separately equip various [hl]Modules[/hl].";
		TutorialStrings.ModuleTutorial_ActiveModules = "[hl]Active Modules[/hl] (round border) can be activated by pressing [modl] or [modr].";
		TutorialStrings.ModuleTutorial_PassiveModules = "[hl]Passive Modules[/hl] (square border) automatically provide beneficial effects.";
		TutorialStrings.ModuleTutorial_Install = "[hl]Change[/hl] equipped modules by selecting them with [accept] and dropping them into a different slot.";
		TutorialStrings.ModuleTutorial_Storage = "You can [hl]give[/hl] modules to other players by putting them in the common [hl]Storage[/hl] area.";
		TutorialStrings.ModuleTutorial_Proceed = "All players must select the [hl]Proceed[/hl] option for the game to continue.";
		TutorialStrings.ShopTutorial = "On your [hl]Spaceship[/hl] you can buy or sell modules, repair your Calsatia, or suspend the game.";
		TutorialStrings.ShopTutorial_Buy = "Select a module from the [hl]Buy[/hl] area to manufacture it using some [scrap].";
		TutorialStrings.ShopTutorial_Sell = "Select one of your modules and drop it on the [hl]Sell[/hl] area in order to dismantle it and regain some of its [scrap].";
		TutorialStrings.ShopTutorial_Repair = "Select [hl]Repair[/hl] to recover one heart in exchange for some [scrap].";
		TutorialStrings.ShopTutorial_Suspend = "If you want to take a break, use the [hl]Suspend[/hl] option to temporarily save and quit.";
		// Two joined literals give a two-line text. The second line names [mel], [rng] and [modr]
		// as tokens.
		TutorialStrings.EjectTutorial = "If your Calsatia is destroyed, its pilot will be [hl]ejected[/hl].\n" +
			"The pilot is fragile, but can fight back with [mel], [rng] and [modr].";
		// The "ten seconds" survival time is fixed text; this method does not set it.
		TutorialStrings.EjectTutorial_Reissue = "[hl]Survive[/hl] for ten seconds as the pilot and a new [hl]replacement Calsatia[/hl] will be sent.";
		TutorialStrings.EjectTutorial_Cooldown = "After being used, the eject system needs to be [hl]recharged[/hl] by destroying enemies. Don't run out of health before it recharges, or you'll die for good!";
		// The literal pieces join into one constant, with a line break before "you need".
		TutorialStrings.ObjectivesTutorial = "Check the bottom of the screen for a list of the [hl]objectives[/hl] " +
			"\nyou need to destroy to proceed.";
		TutorialStrings.BeastFormTutorial1 = "[hl]Change form[/hl] with [chn].";
		TutorialStrings.BeastFormTutorial2 = "In beast form you [hl]move faster[/hl], and all your attacks change, including your Ultimate Attack.";
		TutorialStrings.ClimbTutorial = "Each Calsatia has a different way to [hl]reach higher locations[/hl].";
		TutorialStrings.ClimbTutorial_Medusa = "[*] Medusa can [hl]climb[/hl] on building [hl]surfaces[/hl] in beast form, by pressing any direction.";
		TutorialStrings.ClimbTutorial_Ogmios = "[*] Ogmios can [hl]climb[/hl] on building [hl]sides[/hl] in either form, by pressing [up].";
		TutorialStrings.ClimbTutorial_Isis = "[*] Isis can [hl]fly[/hl] freely in beast form, by pressing any direction.";

		// Three versions of the same notice, differing only in the kind of controls named.
		TutorialStrings.ControlsTutorial = "These are the [hl]default[/hl] controls. You can change them from the main menu or the pause menu.";
		TutorialStrings.KeyboardControlsTutorial = "These are the [hl]default[/hl] keyboard controls. You can change them from the main menu or the pause menu.";
		TutorialStrings.GamepadControlsTutorial = "These are the [hl]default[/hl] gamepad controls. You can change them from the main menu or the pause menu.";
		// Short action captions with no slots, separate from the InputStrings labels above.
		TutorialStrings.Movement = "Movement";
		TutorialStrings.MeleeAttack = "Melee attack";
		TutorialStrings.RangedAttack = "Ranged attack";
		TutorialStrings.Jump = "Jump";
		TutorialStrings.Shapeshift = "Change form";
		TutorialStrings.LeftModule = "Use left module";
		TutorialStrings.RightModule = "Use right module";
		TutorialStrings.UniversalControlsTutorial = "All Calsatias share a few [hl]universal controls[/hl]:";
		// Four lines joined at compile time. Each line pairs a token combination with a
		// highlighted action name, and the last one mentions the [ultimate] token.
		TutorialStrings.UniversalCommands = "[down]+[jmp] (on platform): [hl]Drop down platform[/hl]" +
			"\n[down]+[jmp] (in midair): [hl]Diving attack[/hl]" +
			"\n[forward]+[mel] (in midair): [hl]Dash attack[/hl]" +
			"\n[mel]+[rng]: [hl]Ultimate attack[/hl] (full [ultimate] bar required)";
		TutorialStrings.CheckCalsatiaControls = "Check your Calsatia's [hl]specific controls[/hl] from the pause menu.";
		TutorialStrings.CheckCalsatiaControls_NextPage = "Check your Calsatia's [hl]specific controls[/hl] in the next page.";
		TutorialStrings.OgmiosTutorial = "[*] Press [up] to [hl]climb[/hl] up the edge of any building or structure." +
			"\n[*] You can climb in either humanoid or beast form." +
			"\n[*] Press [rng] to [hl]grab[/hl] enemies from afar.";
		// Each controls block opens with a [title] heading and then puts one move per line.
		// Continuation lines start with spaces so they sit under the move they extend.
		TutorialStrings.OgmiosControls = "[title]Ogmios (Humanoid Form)[/title]" +
			"\n[mel]: [hl]Whip[/hl] " +
			"\n   (also with [up], [forward] or [down])" +
			"\n[rng]: [hl]Whip Grab[/hl]" +
			"\n    (also with [up] or [down])";
		TutorialStrings.ClimbingOgmiosControls = "[title]Climbing[/title]" +
			"\n[mel]: [hl]Punch[/hl]" +
			"\n[forward]+[mel]: [hl]Whip[/hl] " +
			"\n   (also with [up], [down] or [back])" +
			"\n[rng]: [hl]Whip Grab[/hl] " +
			"\n   (also with [up], [down] or [back])";
		TutorialStrings.ManticoreControls = "[title]Manticore (Beast Form)[/title]" +
			"\n[mel]: [hl]Claw Slash[/hl]" +
			"\n   (also with [forward])" +
			"\n[rng]: [hl]Tail Stingers[/hl]";
		TutorialStrings.ClimbingManticoreControls = "[title]Climbing[/title]" +
			"\n[mel]: [hl]Slash Slide[/hl]" +
			"\n[rng]: [hl]Tail Stingers[/hl]";
		TutorialStrings.MedusaTutorial = "[*] Press [up] in beast form to [hl]climb[/hl] building and structure surfaces." +
			"\n[*] Press [rng] in humanoid form to shoot [hl]arrows[/hl]." +
			"\n[*] Beast form is more effective to demolish structures.";
		TutorialStrings.MedusaControls = "[title]Medusa (Humanoid Form)[/title]" +
			"\n[mel]: [hl]Bow Pincer[/hl] " +
			"\n   (also with [up], [forward] or [down])" +
			"\n[down-forward]+[mel]: [hl]Tail Lash[/hl]" +
			"\n[rng]: [hl]Shoot Arrow[/hl] " +
			"\n   (also with [up],[up-forward],[forward],[down-forward] or [down])";
		TutorialStrings.JormControls = "[title]Jormungandr (Beast Form)[/title]" +
			"\n[mel]: [hl]Bite[/hl]" +
			"\n   (also with [forward])" +
			"\n[rng]: [hl]Set Explosive Charge[/hl]";
		TutorialStrings.ClimbingJormControls = "[title]Climbing[/title]" +
			"\n[mel]: [hl]Bite[/hl] " +
			"\n   (also with [up],[up-forward],[forward],[down-forward] or [down])" +
			"\n[rng]: [hl]Set Explosive Charge[/hl]";
		// The bullets use [*] markup, and the explicit \n inside a bullet wraps its sentence onto
		// a second line.
		TutorialStrings.IsisTutorial = "[*] Isis requires a balanced use of its two forms. " +
			"\n[*] Beast form [hl]generates heat[/hl] while attacking. If heat exceeds the maximum," +
			"\nIsis will change to humanoid form temporarily." +
			"\n[*] Humanoid form [hl]consumes heat[/hl] while attacking. If heat runs out," +
			"\nenergy attacks will become temporarily unusable.";
		TutorialStrings.IsisControls = "[title]Isis (Humanoid Form)[/title]" +
			"\n[mel]: [hl]Staff Flash[/hl] " +
			"\n   (also with [up] or [forward])" +
			"\n[rng]: [hl]Ankh[/hl]" +
			"\n[up]+[rng]: [hl]Sarcophagus[/hl]" +
			"\n   (also with [down])";
		TutorialStrings.PhoenixControls = "[title]Phoenix (Beast Form)[/title]" +
			"\n[up]: [hl]Flight[/hl]" +
			"\n[down]+[mel]: [hl]Talon Grab[/hl]" +
			"\n[forward]+[mel]: [hl]Fire Dash[/hl]" +
			"\n[rng]: [hl]Incendiary Feathers[/hl]" +
			"\n";
		// One constant with \n\n between its two paragraphs, using [core] and [hl] tokens.
		TutorialStrings.UnlocksTutorial = "You can spend [core] earned during game play in the [hl]Unlocks[/hl] menu.\n\nUnlock [hl]new modules[/hl] that can then appear during gameplay, [hl]shorcuts[/hl] to start the game on later worlds, and [hl]alternate colors[/hl] for your Calsatias.";

		// Credits section headings, each a plain field with no slot.
		CreditsStrings.CreatedBySectionName = "Created by";
		CreditsStrings.ArtworkSectionName = "Promotional Artwork";
		CreditsStrings.MusicSectionName = "Music";
		CreditsStrings.RalvefenLogoSectionName = "Ralvefen Logo Design";
		CreditsStrings.TestingSectionName = "Testing and Feedback";
		CreditsStrings.SpecialThanksSectionName = "Special Thanks";
		CreditsStrings.RatonCredits = "And Raton, the Loveliest Cat in the World";

		// string.Format with a single argument and no braces returns the same text. These four
		// entries are therefore plain literals in effect, but any brace added to them would be
		// parsed as a format slot.
		WebsiteStrings.WebsiteNames[WebsiteEnum.HumbleStore] = string.Format("Humble Store");
		WebsiteStrings.WebsiteNames[WebsiteEnum.Steam] = string.Format("Steam");
		WebsiteStrings.WebsiteNames[WebsiteEnum.Discord] = string.Format("Discord");
		WebsiteStrings.WebsiteNames[WebsiteEnum.Twitter] = string.Format("Twitter");
		// Each WebsiteEnum key gets a name and a description. The descriptions carry the name
		// again inside [hl] markup as literal text.
		WebsiteStrings.WebsiteDescriptions[WebsiteEnum.HumbleStore] = "Go to Calsatias on the [hl]Humble Store[/hl].";
		WebsiteStrings.WebsiteDescriptions[WebsiteEnum.Steam] = "Go to Calsatias on [hl]Steam[/hl].";
		WebsiteStrings.WebsiteDescriptions[WebsiteEnum.Discord] = "Go to Calsatias' [hl]Discord[/hl].";
		WebsiteStrings.WebsiteDescriptions[WebsiteEnum.Twitter] = "Go to Calsatias' [hl]Twitter[/hl].";
		// One slot: the name of the place to open.
		WebsiteStrings.OpenBrowserConfirmation = "Open {0} in a browser window?";

		// Only EntityEnum.Soldier gets a full name in this method.
		EnemyStrings.SetFullName(EntityEnum.Soldier, "Terran Soldier");

		// AchievementUnlocked ends with a colon and has no slot.
		AchievementStrings.AchievementUnlocked = "Achievement Unlocked:";

		// Each call passes an AchievementEnum key, a title and a description to the inherited
		// helper. The distances, counts and times in the descriptions, such as 250 pixels or ten
		// seconds, are fixed text; nothing in this method sets or checks those thresholds.
		LocalizeAchievement(AchievementEnum.Medusa_FinishGame, "The Gorgon", "Finish the game with Medusa.");
		LocalizeAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway, "Beep Beep Beeeeeeep", "As Medusa, demolish a building from over 250 pixels away.");
		LocalizeAchievement(AchievementEnum.Medusa_DestroyByProjectedArrow, "Collateral Damage", "As Medusa, destroy an enemy with an arrow that was stuck to another enemy.");
		LocalizeAchievement(AchievementEnum.Medusa_DestroyByThrownPetrifiedEnemy, "She Who is Without Sin", "As Medusa, destroy an enemy by throwing another petrified enemy at it.");
		LocalizeAchievement(AchievementEnum.Medusa_JuggleDriller, "Air Drill", "As Medusa, keep a driller tank in midair for ten seconds without using grabs.");
		LocalizeAchievement(AchievementEnum.Ogmios_FinishGame, "The Eloquent", "Finish the game with Ogmios.");
		LocalizeAchievement(AchievementEnum.Ogmios_DestroyCityWithPunches, "On a Rampage", "As Ogmios, clear a city stage using nothing but punches.");
		LocalizeAchievement(AchievementEnum.Ogmios_CompleteStageMindControl, "I Choose You", "As Ogmios, clear a stage without ever damaging anything directly.");
		LocalizeAchievement(AchievementEnum.Ogmios_GrabFarAwayEnemy, "Get Over Here", "As Ogmios, grab an enemy that's more than 170 pixels away from you.");
		LocalizeAchievement(AchievementEnum.Ogmios_PoisonEnemies, "Acid Rain", "As Ogmios, coat four enemies on acid at once.");
		LocalizeAchievement(AchievementEnum.Isis_FinishGame, "The Lifegiver", "Finish the game with Isis.");
		LocalizeAchievement(AchievementEnum.Isis_DestroyClockTowerWithSarcophagus, "Ancient Times", "As Isis, destroy a clock tower by using your Sarcophagus attack.");
		LocalizeAchievement(AchievementEnum.Isis_DestroyEnemyByFarAwayDrop, "Air to Surface", "As Isis, destroy an enemy by dropping another enemy on it from over 200 pixels high.");
		LocalizeAchievement(AchievementEnum.Isis_SetBuildingsOnFire, "The Towering Inferno", "As Isis, set seven buildings or more on fire simultaneously.");
		LocalizeAchievement(AchievementEnum.Isis_DestroyEnemyWithoutLooking, "Blind Luck", "As Isis, use an ankh to destroy an enemy without ever looking at it.");
		LocalizeAchievement(AchievementEnum.DestroyBattleship, "Four Red Pegs", "Sink a Battleship.");
		LocalizeAchievement(AchievementEnum.DestroySuperTank, "David and the Tank", "Defeat a Goliath Tank.");
		LocalizeAchievement(AchievementEnum.DestroyShieldGenerator, "The Power You're Supplying", "Demolish a Shield Generator.");
		LocalizeAchievement(AchievementEnum.DestroyKnightRobotPrototype, "Back to the Drawing Board", "Defeat the Wundarbot Prototype.");
		LocalizeAchievement(AchievementEnum.DestroyKnightRobot, "This is Not Anime", "Defeat Wundanius W.");
		LocalizeAchievement(AchievementEnum.UnlockAllModules, "Perfect Modulation", "Unlock all modules.");
		LocalizeAchievement(AchievementEnum.UnlockAllShortcuts, "Like Dusting Crops", "Unlock all world coordinates.");
		LocalizeAchievement(AchievementEnum.UnlockAllRedColors, "Red Comet", "Unlock red colors for every Calsatia.");
		LocalizeAchievement(AchievementEnum.UnlockAllCalsatiaColors, "Fashionoids", "Unlock every color for every Calsatia.");
		// The title is the short form "1CC"; the description spells out the conditions.
		LocalizeAchievement(AchievementEnum.OneCreditClear, "1CC", "Complete the game starting from the first world, in single player mode, and without continuing.");
		LocalizeAchievement(AchievementEnum.DestroyHeliWithTank, "Surface-to-Air", "Destroy an helicopter by hitting it with a tank.");
		LocalizeAchievement(AchievementEnum.BurnBridge, "Literally", "Burn down a bridge.");
		LocalizeAchievement(AchievementEnum.JumpOnMultipleEnemies, "Mamma Mia", "Stomp on four different enemies without touching the ground.");
		LocalizeAchievement(AchievementEnum.ParryBullets, "The Best Defense", "Parry five enemy projectiles in the same stage by hitting them with melee attacks.");
		LocalizeAchievement(AchievementEnum.DestroyEnemiesFromDifferentForms, "Transformative Action", "Destroy two enemies using two different forms of your Calsatia in the span of one second.");
		LocalizeAchievement(AchievementEnum.DestroyByStormLightning, "Johnny 5 is Alive", "Destroy an enemy by having lightning strike them during a storm.");
		LocalizeAchievement(AchievementEnum.DestroyBySupplyCapsule, "Supplies Attack", "Destroy an enemy by landing a Calsatia resupply capsule on them.");
		LocalizeAchievement(AchievementEnum.DestroyPreventingTransformation, "Less Than Meets the Eye", "Destroy a transforming enemy before it has a chance to shapeshift.");
		LocalizeAchievement(AchievementEnum.FullHearts, "With All My Heart", "Upgrade your health to ten hearts.");
		LocalizeAchievement(AchievementEnum.CompleteStageUsingUltimate, "Stage (Nu)Clear", "Complete a stage using your Calsatia's Ultimate Attack.");
		LocalizeAchievement(AchievementEnum.ModulesOnEverySlot, "To the Teeth", "Start a stage with 10 modules equipped on the same Calsatia.");
		LocalizeAchievement(AchievementEnum.ThreeDronesAtOnce, "Delta Formation", "Deploy three drones at once from one of your Calsatia's forms.");
		LocalizeAchievement(AchievementEnum.HealByRewinding, "Redeem a Single Mistake", "Restore lost health by rewinding time.");
		// These two descriptions repeat module names (Sword Beam, Beam Sword, Hammer Rockets,
		// Rocket Hammer) as literal text. Renaming a module in its LocalizeModule call above does
		// not update them.
		LocalizeAchievement(AchievementEnum.HitThreeEnemiesSwordBeam, "Sword Master", "Hit three enemies at once with Sword Beam (equip Beam Sword on your beast form).");
		LocalizeAchievement(AchievementEnum.DestroyFighterRobotWithHammerRockets, "Micro-Missile Massacre", "Destroy a fighter robot using Hammer Rockets (equip Rocket Hammer on your beast form).");
	}
}
