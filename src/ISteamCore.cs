/// <summary>
/// Access to the Steam user and achievements.
/// </summary>
public interface ISteamCore {
    bool IsInitialized();
    void Update();
    void Shutdown();
    string GetUserName();
    bool GetAchievement(AchievementEnum achievement, out bool isSet);
    bool SetAchievement(AchievementEnum achievement);
    bool ClearAchievement(AchievementEnum achievement);
    void StartAchievementSynchronization();
}
