/*
 * Stores player settings, reading each one from the save file system the first time it is asked
 * for and caching it in a dictionary so later reads skip the file system. Every public getter and
 * setter goes through the generic GetPref and SetPref. Booleans are stored as 0 or 1, and sliders
 * as integers that are divided by ten when a normalized value is needed. Each set writes to the
 * file system, updates the cache, then raises a change event through the event manager. The
 * warning colors come from the stored warning color choice and are recomputed whenever that choice
 * changes.
 */
using System;
using UnityEngine;

public class PreferencesManager : BasePersistentManager
{
    private IFileSystem _fileSystem;
    private Color _warningColor;
    private Color _warningDarkColor;
    /// <summary>
    /// Cache keyed by preference name, with values boxed as object. GetPref casts the cached value
    /// back to T, so a name must always be read and written with the same type.
    /// </summary>
    private MyDictionary<string, object> _preferences = new MyDictionary<string, object>();

    protected override void Initialize()
    {
        base.Initialize();
        // The file system must be set before UpdateWarningColor runs, because that reads a
        // preference, and a cache miss falls through to _fileSystem.
        _fileSystem = Managers.Save.GetFileSystem();

        UpdateWarningColor();
    }

    public bool IsMusicEnabled()
    {
        return GetBoolPref(PreferenceEnum.Music, true);
    }

    public void EnableMusic(bool enable)
    {
        SetBoolPref(PreferenceEnum.Music, enable);
    }

    public CRTModeEnum GetCRTMode()
    {
        return (CRTModeEnum) GetPref(PreferenceEnum.CRTMode, 10);
    }

    public void SetCRTMode(CRTModeEnum mode)
    {
        SetPref(PreferenceEnum.CRTMode, (int)mode);
    }

    public bool AreDamageNumbersEnabled()
    {
        return GetBoolPref(PreferenceEnum.DamageNumbers, true);
    }

    public void EnableDamageNumbers(bool enable)
    {
        SetBoolPref(PreferenceEnum.DamageNumbers, enable);
    }

    public bool IsFPSDisplayEnabled()
    {
        return GetBoolPref(PreferenceEnum.FPSDisplay, false);
    }

    public bool IsLongestFrameTimeDisplayEnabled()
    {
        return GetBoolPref(PreferenceEnum.LongestFrameTimeDisplay, false);
    }

    public void EnableFPSDisplay(bool enable)
    {
        SetBoolPref(PreferenceEnum.FPSDisplay, enable);
    }

    public void EnableLongestFrameTimeDisplay(bool enable)
    {
        SetBoolPref(PreferenceEnum.LongestFrameTimeDisplay, enable);
    }

    public bool IsVSyncEnabled()
    {
        return GetBoolPref(PreferenceEnum.VSync, true);
    }

    public void EnableVSync(bool enable)
    {
        SetBoolPref(PreferenceEnum.VSync, enable);
    }

    public int GetFPSCap()
    {
        return GetPref(PreferenceEnum.FPSCap, 60);
    }

    public void SetFPSCap(int cap)
    {
        SetPref(PreferenceEnum.FPSCap, cap);
    }

    public int GetSoundEffectsVolume()
    {
        return GetPref(PreferenceEnum.SoundEffectsVolume, GameConstants.SliderDefault);
    }

    public float GetNormalizedSoundEffectsVolume()
    {
        return GetNormalizedSlider(GetSoundEffectsVolume());
    }

    public void SetSoundEffectsVolume(int value)
    {
        SetPref(PreferenceEnum.SoundEffectsVolume, value);
    }

    public int GetMusicVolume()
    {
        return GetPref(PreferenceEnum.MusicVolume, GameConstants.SliderDefault);
    }

    public float GetNormalizedMusicVolume()
    {
        return GetNormalizedSlider(GetMusicVolume());
    }

    public void SetMusicVolume(int value)
    {
        SetPref(PreferenceEnum.MusicVolume, value);
    }

    public int GetScreenShakeSliderValue()
    {
        return GetPref(PreferenceEnum.ScreenShake, GameConstants.SliderDefault);
    }

    public float GetScreenShake()
    {
        return GetNormalizedSlider(GetScreenShakeSliderValue());
    }

    public void SetScreenShakeSliderValue(int value)
    {
        SetPref(PreferenceEnum.ScreenShake, value);
    }

    public InputDisplayModeEnum GetInputDisplayMode(InputMethodEnum inputMethod)
    {
        int defaultValue = (inputMethod == InputMethodEnum.Keyboard ? 205 : 200);
        // The key joins the preference name and the input method, for example
        // "InputDisplayMode_Keyboard", so each input method keeps its own value.
        return (InputDisplayModeEnum) GetPref(PreferenceEnum.InputDisplayMode.ToString() + "_" + inputMethod.ToString(),
                                              defaultValue);
    }

    public void SetInputDisplayMode(InputDisplayModeEnum mode, InputMethodEnum inputMethod)
    {
        // The base enum is passed separately so the change event reports InputDisplayMode whatever
        // the input method is.
        SetPref(PreferenceEnum.InputDisplayMode.ToString() + "_" + inputMethod.ToString(), (int)mode, PreferenceEnum.InputDisplayMode);
    }

    public int GetVibrationSliderValue(InputMethodEnum method)
    {
        return GetPref(PreferenceEnum.Vibration.ToString() + "_" + method.ToString(), GameConstants.SliderDefault);
    }

    public float GetVibration(InputMethodEnum method)
    {
        return GetNormalizedSlider(GetVibrationSliderValue(method));
    }

    public void SetVibrationSliderValue(InputMethodEnum method, int value)
    {
        SetPref(PreferenceEnum.Vibration.ToString() + "_" + method.ToString(), value, PreferenceEnum.Vibration);
    }

    public int GetFlashIntensitySliderValue()
    {
        return GetPref(PreferenceEnum.FlashIntensity, GameConstants.SliderDefault);
    }

    public float GetFlashIntensity()
    {
        // Doubling maps the slider range onto 0 to 2. For example, slider 5 gives 0.5 * 2 = 1.0,
        // and slider 10 gives 2.0.
        return GetNormalizedSlider(GetFlashIntensitySliderValue()) * 2f;
    }

    public void SetFlashIntensitySliderValue(int value)
    {
        SetPref(PreferenceEnum.FlashIntensity, value);
    }

    private float GetNormalizedSlider(int slider)
    {
        // Slider 7 gives 0.7. Nothing clamps the value, so a slider outside 0 to 10 gives a result
        // outside 0 to 1.
        return slider / 10f;
    }

    public SystemLanguage GetLanguage()
    {
        SystemLanguage defaultLanguage = Application.systemLanguage;
        string defaultLanguageText = defaultLanguage.ToString();
        // The language is stored as the enum's name string, and the device's system language is
        // the default.
        string language = GetPref(PreferenceEnum.Language, defaultLanguageText);
        try
        {
            // If the stored text is not a SystemLanguage name, Enum.Parse throws, the catches
            // swallow it, and defaultLanguage stays the system language.
            defaultLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
        } 
        catch (ArgumentNullException)
        {
        }
        catch (ArgumentException)
        {
        }
        return defaultLanguage;
    }

    public void SetLanguage(SystemLanguage language)
    {
        SetPref(PreferenceEnum.Language, language.ToString());
    }

    public Color GetWarningColor()
    {
        return _warningColor;
    }

    public Color GetWarningDarkColor()
    {
        return _warningDarkColor;
    }

    public Color GetWarningColor(float intensity)
    {
        // Intensity 0 gives the dark color and 1 gives the full color. Color.Lerp clamps the
        // intensity to that range.
        return Color.Lerp(_warningDarkColor, _warningColor, intensity);
    }

    public WarningColorEnum GetWarningColorEnum()
    {
        return (WarningColorEnum) GetPref(PreferenceEnum.WarningColor, (int) WarningColorEnumExtensions.DefaultWarningColor);
    }

    public void SetWarningColor(WarningColorEnum color)
    {
        SetPref(PreferenceEnum.WarningColor, (int)color);
    }

    public void UpdateWarningColor()
    {
        _warningColor = GetWarningColorEnum().GetColor();
        // Dividing scales r, g, b and alpha by half, and the next line restores alpha. For
        // example, (1, 0.5, 0, 1) becomes (0.5, 0.25, 0, 1).
        _warningDarkColor = _warningColor / 2f;
        _warningDarkColor.a = _warningColor.a;
    }

    private T GetPref<T>(PreferenceEnum pref, T defaultValue)
    {
        return GetPref(pref.ToString(), defaultValue);
    }

    private T GetPref<T>(string prefName, T defaultValue)
    {
        // Reads call EnsureInitialized first. Writes do not.
        EnsureInitialized();
        if (!_preferences.TryGetValue(prefName, out object value))
        {
            // On a cache miss, the default is handed to the file system and whatever comes back is
            // cached. After that, later reads of the same name ignore any different default.
            value = _fileSystem.GetPref(prefName, defaultValue);
            _preferences.Add(prefName, value);
        }
        // If the cached object is not a T, this cast throws InvalidCastException.
        return (T)value;
    }

    private void SetPref<T>(PreferenceEnum pref, T value)
    {
        SetPref(pref.ToString(), value, pref);
    }

    private void SetPref<T>(string prefName, T value, PreferenceEnum pref)
    {
        // The order is file system, then cache, then notification, so listeners that read
        // preferences already see the new value.
        _fileSystem.SetPref(prefName, value);

        _preferences.AddOrSet(prefName, value);

        OnPreferenceChanged(pref);
    }

    private bool GetBoolPref(PreferenceEnum pref, bool defaultValue)
    {
        // Any stored value other than 1 reads as false.
        return GetPref(pref, defaultValue ? 1 : 0) == 1;
    }

    private void SetBoolPref(PreferenceEnum pref, bool value)
    {
        SetPref(pref, value ? 1 : 0);
    }

    private void OnPreferenceChanged(PreferenceEnum pref)
    {
        if (pref == PreferenceEnum.WarningColor)
        {
            // The warning colors are refreshed before the event fires, so listeners get the new
            // colors.
            UpdateWarningColor();
        }
        Managers.Event.OnPreferenceChanged(pref);
    }

    public void ResetPreferences()
    {
        _fileSystem.ResetPreferences();
        // Clearing the cache forces the next read of each preference to go back to the file
        // system.
        _preferences.Clear();
    }
}
