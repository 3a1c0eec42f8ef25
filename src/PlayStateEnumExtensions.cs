public static class PlayStateEnumExtensions
{
    /// <summary>
    /// Menu movement is allowed while playing (the main menu and the scenes' own menus), paused, in
    /// victory, or during the stage intro.
    /// </summary>
    public static bool AllowsMenuMovement(this PlayStateEnum state)
    {
        return (state == PlayStateEnum.Playing
            || state == PlayStateEnum.Paused
            || state == PlayStateEnum.Victory
            || state == PlayStateEnum.StageIntro);
    }

    /// <summary>
    /// The debug menu is blocked in both pause states and during preloading.
    /// </summary>
    public static bool AllowsDebugMenu(this PlayStateEnum state)
    {
        return (state != PlayStateEnum.Paused
            && state != PlayStateEnum.PausedPlusNewPlayer
            && state != PlayStateEnum.Preloading);
    }
}
