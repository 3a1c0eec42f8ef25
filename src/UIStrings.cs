/// <summary>
/// In-game interface text for the current language. The localizers assign every field, and
/// LocalizationUtils reports any that stays null.
/// </summary>
public static class UIStrings {
    /// <summary>
    /// These are static and null until a localizer assigns them, so reading one before that gives
    /// null.
    /// </summary>
    public static string Unknown;
    public static string Ogmios;
    public static string Medusa;
    public static string Isis;
    public static string Manticore;
    public static string Jormungandr;
    public static string Phoenix;
    public static string HumanoidForm;
    public static string BeastForm;

    public static string Player;
    public static string PlayerAbbreviation;
    public static string Stage;
    public static string World;
    public static string Worlds;
    public static string Time;
    public static string Calsatias;
    public static string Players;
    public static string Credit;
    public static string Collected;

    public static string XOrY;
    public static string PressStart;
    public static string Continue;
    public static string PressStartToContinue;
    public static string GameOver;
    public static string ReinforcementWarning;
    public static string ScreenshotSavedTo;

    public static string YouGot;
    public static string ExtraHeart;
    public static string NextPrompt;
    public static string ClosePrompt;

    public static string VanquishTheEnemy;
    public static string DestroyAllBuildings;
    public static string DestroyTheShieldGenerator;
    public static string InterceptTheConvoy;
    public static string TimeRunningOut;
    public static string ConvoyEscaping;
    public static string ObjectiveCompleted;
    public static string EnemyVanquished;
    public static string FinalBossVanquished;
    public static string GeneratorDestroyed;
    public static string ConvoyIntercepted;
    public static string Failure;
    public static string ConvoyEscaped;

    public static string WorldConquered;
    public static string TotalCollectedScrap;
    /// <summary>
    /// A new field needs a value in every localizer, or LocalizationUtils reports it as null.
    /// </summary>
    public static string FinalTime;
}
