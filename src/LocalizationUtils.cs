/*
 * Fills the game's static string tables for the language stored in preferences and checks the
 * result. Localize clears the enum-keyed dictionaries, has the chosen language's localizer fill
 * the strings, overwrites the tutorial names with the calsatia names from UIStrings, then logs an
 * error for each string field or enum key left null or empty. The selected language lives in
 * Managers.Preferences, and changing it through SetLanguage reruns Localize at once. The remaining
 * helpers map calsatia, form and input method enums to the current localized strings.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public static class LocalizationUtils
{
	/// <summary>
	/// Menu types skipped by the menu name and description checks; every other MenuTypeEnum value
	/// must have both.
	/// </summary>
	private static readonly List<MenuTypeEnum> MenuTypeEnumExclusions = new MenuTypeEnum[] { MenuTypeEnum.MainMenu, MenuTypeEnum.CalsatiaSelect, MenuTypeEnum.MidGameCalsatiaSelect, MenuTypeEnum.PlanetSelect, MenuTypeEnum.Pause,
		MenuTypeEnum.NewInputMethod, MenuTypeEnum.FreeModuleSelect, MenuTypeEnum.Confirm, MenuTypeEnum.MultiPlayerConfirm, MenuTypeEnum.NewPlayerConfirm,
		MenuTypeEnum.Debug, MenuTypeEnum.DebugFlags, MenuTypeEnum.SoundTest, MenuTypeEnum.VibrationTest }.ToList();

	/// <summary>
	/// Selectable languages; their order is the order CycleLanguage steps through, and a stored
	/// preference matching none of them falls back to English.
	/// </summary>
	private static Language[] Languages = new Language[] {
		new Language(SystemLanguage.English, new EnglishLocalizer()),
		new Language(SystemLanguage.Spanish, new SpanishLocalizer())
	};

	/// <summary>
	/// Pairs a Unity SystemLanguage, as stored in preferences, with the localizer used for it.
	/// </summary>
	public class Language
	{
		public SystemLanguage systemLanguage;
		public BaseLocalizer localizer;

		public Language(SystemLanguage systemLanguage, BaseLocalizer localizer)
		{
			this.systemLanguage = systemLanguage;
			this.localizer = localizer;
		}
	}

	public static void Localize()
	{
		// Clearing first means a key the new localizer does not set stays absent instead of
		// keeping the previous language's text, so the verification below reports it.
		MenuStrings.MenuNames.Clear();
		MenuStrings.MenuDescriptions.Clear();
		MenuStrings.WorldTypeNames.Clear();
		MenuStrings.MusicTypeNames.Clear();
		TutorialStrings.TutorialNames.Clear();
		HazardStrings.HazardNames.Clear();
		HazardStrings.HazardDescriptions.Clear();
		AchievementStrings.AchievementNames.Clear();
		AchievementStrings.AchievementDescriptions.Clear();
		ModuleStrings.ModuleNames.Clear();
		ModuleStrings.ModuleDescriptions.Clear();

		// If the stored preference matches no entry, GetLanguage saves English, which runs a full
		// nested Localize before this call continues and fills English again.
		GetLanguage().localizer.Localize();

		// Runs after the localizer so these three tutorial names always match the calsatia names,
		// whatever the localizer set.
		TutorialStrings.TutorialNames[TutorialType.Medusa] = UIStrings.Medusa;
		TutorialStrings.TutorialNames[TutorialType.Ogmios] = UIStrings.Ogmios;
		TutorialStrings.TutorialNames[TutorialType.Isis] = UIStrings.Isis;
		
		// Only logs errors; a missing string does not stop localization.
		VerifyLocalization();
	}

	public static void CycleLanguage(int offset)
	{
		bool found = false;
		int i = 0;
		Language currentLanguage = GetLanguage();
		for (; i < Languages.Length && !found; i++)
		{
			if (Languages[i] == currentLanguage)
			{
				found = true;
				// The loop stops after this pass because found is set, so changing i here does not
				// resume the search; the index returned by NumberExtensions.Loop indexes Languages
				// directly and must fall in 0..Length-1.
				i = NumberExtensions.Loop(i + offset, Languages.Length);
				SetLanguage(Languages[i].systemLanguage);
			}
		}
	}

	/// <summary>
	/// Resolves the preferred language, saving English as the preference when the stored value has
	/// no entry; that save relocalizes, so a call from Localize nests one extra pass.
	/// </summary>
	private static Language GetLanguage()
	{
		Language language = null;
		language = GetLanguage(Managers.Preferences.GetLanguage());
		if (language == null)
		{
			language = GetLanguage(SystemLanguage.English);
			SetLanguage(SystemLanguage.English);
		}
		return language;
	}

	/// <summary>
	/// Linear search; returns the first entry for systemLanguage, or null when none matches.
	/// </summary>
	private static Language GetLanguage(SystemLanguage systemLanguage)
	{
		Language language = null;
		for (int i = 0; i < Languages.Length && language == null; i++)
		{
			if (Languages[i].systemLanguage == systemLanguage)
			{
				language = Languages[i];
			}
		}
		return language;
	}

	/// <summary>
	/// Stores the choice before relocalizing, because Localize reads the language back from
	/// preferences.
	/// </summary>
	private static void SetLanguage(SystemLanguage language)
	{
		Managers.Preferences.SetLanguage(language);
		Localize();
	}

	private static void VerifyLocalization()
	{
		Verify(typeof(CreditsStrings));
		Verify(typeof(HazardStrings));
		Verify(typeof(HintStrings));
		Verify(typeof(InputStrings));
		Verify(typeof(MenuStrings));
		Verify(typeof(ModuleStrings));
		Verify(typeof(TutorialStrings));
		Verify(typeof(UIStrings));
		Verify(typeof(WebsiteStrings));
		Verify(MenuStrings.MenuNames, "menu name", MenuTypeEnumExclusions);
		Verify(MenuStrings.MenuDescriptions, "menu description", MenuTypeEnumExclusions);
		Verify(MenuStrings.WorldTypeNames, "world type", WorldType.Undefined);
		Verify(MenuStrings.MusicTypeNames, "music type", MusicType.Undefined);
		Verify(MenuStrings.InputDisplayModeNames, "input display mode name");
		Verify(MenuStrings.InputDisplayModeNamesForDescription, "input display mode description");
		Verify(TutorialStrings.TutorialNames, "tutorial name", TutorialType.Unknown);
		Verify(HazardStrings.HazardNames, "hazard name", HazardEnum.None);
		Verify(HazardStrings.HazardDescriptions, "hazard description", HazardEnum.None);
		Verify(AchievementStrings.AchievementNames, "achievement name", AchievementEnum.Unknown);
		Verify(AchievementStrings.AchievementDescriptions, "achievement description", AchievementEnum.Unknown);
	}

	/// <summary>
	/// Checks every public field of a strings class by reflection, reading static values with
	/// GetValue(null). A field is reported when null or an empty string; non-null values of other
	/// types pass.
	/// </summary>
	private static void Verify(Type strings)
	{
		FieldInfo[] fields = strings.GetFields();

		for (int i = 0; i < fields.Length; i++)
		{
			object value = fields[i].GetValue(null);
			if (value == null || (value is string && IsUndefined((string)value)))
			{
				Log.Err("Missing translation of " + fields[i].Name + " in " + strings.Name);
			}
		}
	}

	/// <summary>
	/// Checks that each value of enum T not in exclude has a non-empty entry in dict, logging one
	/// error per missing value; a null exclude list checks every value.
	/// </summary>
	private static void Verify<T>(Dictionary<T, string> dict, string category, List<T> exclude = null) where T : Enum
	{
		foreach (T item in Enum.GetValues(typeof(T)))
		{
			bool containsItem = exclude == null || !exclude.Contains(item);
			bool doesNotContainDefinedItem = !dict.ContainsKey(item) || IsUndefined(dict[item]);
			if (containsItem && doesNotContainDefinedItem)
			{
				Log.Err("Missing " + category + " translation for " + item);
			}
		}
	}

	/// <summary>
	/// Single-value exclusion, such as WorldType.Undefined, wrapped as a one-item list.
	/// </summary>
	private static void Verify<T>(Dictionary<T, string> dict, string category, T exclude) where T : Enum
	{
		List<T> excluded = new List<T>();
		excluded.Add(exclude);
		Verify(dict, category, excluded);
	}

	private static bool IsUndefined(string str)
	{
		return str == null || str.ToString().Equals(string.Empty);
	}

	/// <summary>
	/// Writes each public field of a strings class as index, name and quoted value in one debug
	/// message.
	/// </summary>
	private static void Output(Type strings)
	{
		string log = strings.Name + "\n";
		
		FieldInfo[] fields = strings.GetFields();

		for (int i = 0; i < fields.Length; i++)
		{
			string value = fields[i].GetValue(null).ToString();
			log += "\n > " + i + ": " + fields[i].Name + " = \"" + value + "\"";
		}
		Log.Debug(log);
	}

	/// <summary>
	/// Base-form name, the same as form 0 of GetCalsatiaFormName.
	/// </summary>
	public static string GetCalsatiaName(CalsatiaType calsatia)
	{
		return GetCalsatiaFormName(calsatia, 0);
	}

	/// <summary>
	/// Form 0 is the base form and form 1 the alternate. Any other form or calsatia gives an empty
	/// string.
	/// </summary>
	public static string GetCalsatiaFormName(CalsatiaType calsatia, int form)
	{
		string name = string.Empty;

		switch (form)
		{
			case 0:
				switch (calsatia)
				{
					case CalsatiaType.Medusa: name = UIStrings.Medusa; break;
					case CalsatiaType.Ogmios: name = UIStrings.Ogmios; break;
					case CalsatiaType.Isis: name = UIStrings.Isis; break;
				}
				break;
			case 1:
				switch (calsatia)
				{
					case CalsatiaType.Medusa: name = UIStrings.Jormungandr; break;
					case CalsatiaType.Ogmios: name = UIStrings.Manticore; break;
					case CalsatiaType.Isis: name = UIStrings.Phoenix; break;
				}
				break;
		}
		return name;
	}

	/// <summary>
	/// Humanoid and Beast have names; any other FormType gives an empty string.
	/// </summary>
	public static string GetFormTypeName(FormType form)
	{
		string name = string.Empty;

		switch (form)
		{
			case FormType.Humanoid: name = UIStrings.HumanoidForm; break;
			case FormType.Beast: name = UIStrings.BeastForm; break;
		}
		return name;
	}

	/// <summary>
	/// Gamepads put their number into the ControllerPlusNumber format, e.g. 2 for Gamepad2; values
	/// not listed give UIStrings.Unknown.
	/// </summary>
	public static string GetInputMethodName(InputMethodEnum method)
	{
		string name = UIStrings.Unknown;

		switch (method)
		{
			case InputMethodEnum.Keyboard: name = MenuStrings.Keyboard; break;
			case InputMethodEnum.Gamepad1: name = string.Format(MenuStrings.ControllerPlusNumber, 1); break;
			case InputMethodEnum.Gamepad2: name = string.Format(MenuStrings.ControllerPlusNumber, 2); break;
			case InputMethodEnum.Gamepad3: name = string.Format(MenuStrings.ControllerPlusNumber, 3); break;
			case InputMethodEnum.Gamepad4: name = string.Format(MenuStrings.ControllerPlusNumber, 4); break;
		}
		return name;
	}
}
