/// <summary>
/// Base for localizers: Localize is the entry point, and the helpers write translated text into the
/// shared AchievementStrings and MenuStrings tables, keyed by achievement or by input display mode.
/// </summary>
public abstract class BaseLocalizer
{
    public abstract void Localize();

    protected void LocalizeAchievement(AchievementEnum achievement, string name, string description)
    {
        AchievementStrings.AchievementNames[achievement] = name;
        AchievementStrings.AchievementDescriptions[achievement] = description;
    }

    protected void LocalizeInputDisplayMode(InputDisplayModeEnum mode, string name, string descriptionName)
    {
        MenuStrings.InputDisplayModeNames[mode] = name;
        MenuStrings.InputDisplayModeNamesForDescription[mode] = descriptionName;
    }
}
