using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The running game's SteamManager against the Steamworks stand-in: an unlock goes to Steam at once,
/// and at start the save and Steam each get the achievements that only the other held.
/// </summary>
[Collection("Engine")]
public class SteamTests
{
    [Fact]
    public void UnlocksReachSteamAndAtStartSaveAndSteamShareTheirAchievements()
    {
        // First session: an unlock is written to the save and set on Steam.
        string dataPath = Start(null);
        Assert.True(Managers.Steam.IsAvailable());
        Managers.Achievements.OnAchievement(AchievementEnum.Medusa_FinishGame);
        Assert.True(SteamUserStats.GetAchievement(nameof(AchievementEnum.Medusa_FinishGame), out bool onSteam));
        Assert.True(onSteam);

        // Next session on that save: the stand-in's Steam starts empty (as if that unlock was made
        // offline) but for one unlocked on another machine. The stats answer syncs both ways.
        Start(dataPath, AchievementEnum.Isis_FinishGame);
        Assert.True(Managers.Achievements.IsUnlocked(AchievementEnum.Isis_FinishGame));
        Assert.True(SteamUserStats.GetAchievement(nameof(AchievementEnum.Medusa_FinishGame), out onSteam));
        Assert.True(onSteam);
    }

    /// <summary>The game started on a save folder, with Steam already holding some achievements.</summary>
    private static string Start(string dataPath, params AchievementEnum[] onSteam)
    {
        return GameStart.ToMainMenu(dataPath, () =>
        {
            SteamAPI.Init();
            foreach (AchievementEnum achievement in onSteam)
            {
                SteamUserStats.SetAchievement(achievement.ToString());
            }
            SteamAPI.Shutdown();
        });
    }
}
