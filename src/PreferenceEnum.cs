/// <summary>
/// The names are the keys of the saved settings (ToString()), so renaming a member loses that setting.
/// </summary>
public enum PreferenceEnum {
    Music,
    MusicVolume,
    SoundEffectsVolume,
    ScreenShake,
    FlashIntensity,
    Vibration,
    CRTMode,
    VSync,
    FPSCap,
    FPSDisplay,
    LongestFrameTimeDisplay,
    DamageNumbers,
    InputDisplayMode,
    WarningColor,
    Language
}
