/// <summary>
/// Shared achievement text: an unlock label plus per-achievement name and description tables that
/// localizer code fills in.
/// </summary>
public static class AchievementStrings
{
    public static string AchievementUnlocked;

    public static MyDictionary<AchievementEnum, string> AchievementNames = new MyDictionary<AchievementEnum, string>();
    public static MyDictionary<AchievementEnum, string> AchievementDescriptions = new MyDictionary<AchievementEnum, string>();
}
