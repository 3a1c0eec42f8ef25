public static class TutorialModeExtensions
{
    /// <summary>
    /// MainMenu and Pause are the modes of tutorials opened from the tutorial select menu.
    /// </summary>
    public static bool FromCodex(this TutorialMode mode)
    {
        return mode == TutorialMode.MainMenu || mode == TutorialMode.Pause;
    }

    public static bool FromPause(this TutorialMode mode)
    {
        return mode == TutorialMode.Pause || mode == TutorialMode.PauseMenu;
    }
}
