using System;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's Steam core, made by SteamManager.CreateCore, against the Steamworks stand-in:
/// achievements go both ways and the stats request is answered at the next update.
/// </summary>
[Collection("Engine")]
public class SteamTests
{
    [Fact]
    public void SteamCoreSyncsAchievementsBothWaysWithTheService()
    {
        EngineLoop.Reset();
        ISteamCore core = SteamManager.CreateCore();
        Assert.NotNull(core);
        Assert.True(core.IsInitialized());
        Assert.Equal(Environment.UserName, core.GetUserName());

        // Game to service.
        Assert.True(core.SetAchievement(AchievementEnum.Medusa_FinishGame));
        Assert.True(SteamUserStats.GetAchievement(AchievementEnum.Medusa_FinishGame.ToString(), out bool onService));
        Assert.True(onService);

        // Service to game: unlocked elsewhere, seen by the game.
        Assert.True(core.GetAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway, out bool isSet));
        Assert.False(isSet);
        SteamUserStats.SetAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway.ToString());
        Assert.True(core.GetAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway, out isSet));
        Assert.True(isSet);

        Assert.True(core.ClearAchievement(AchievementEnum.Medusa_FinishGame));
        Assert.True(core.GetAchievement(AchievementEnum.Medusa_FinishGame, out isSet));
        Assert.False(isSet);

        // After shutdown the service answers nothing.
        core.Shutdown();
        Assert.False(core.GetAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway, out isSet));
    }

    [Fact]
    public void StatsRequestIsAnsweredAtTheNextCallbackRun()
    {
        EngineLoop.Reset();
        Assert.True(SteamAPI.Init());
        EResult? received = null;
        Callback<UserStatsReceived_t>.Create(stats => received = stats.m_eResult);

        Assert.True(SteamUserStats.RequestCurrentStats());
        Assert.Null(received);
        SteamAPI.RunCallbacks();
        Assert.Equal(EResult.k_EResultOK, received);
        SteamAPI.Shutdown();
    }
}
