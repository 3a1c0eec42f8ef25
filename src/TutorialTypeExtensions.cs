public static class TutorialTypeExtensions
{
    /// <summary>
    /// One tutorial per calsatia.
    /// </summary>
    public static bool IsCalsatiaTutorial(this TutorialType type)
    {
        // A new calsatia needs its tutorial type added here.
        return type == TutorialType.Ogmios || type == TutorialType.Medusa || type == TutorialType.Isis;
    }

    /// <summary>
    /// The controls tutorials can be opened before they have been seen.
    /// </summary>
    public static bool IsTutorialAlwaysUnlocked(this TutorialType type)
    {
        // A new controller layout's tutorial needs a case here, or it stays locked until it has
        // been seen.
        switch (type)
        {
            case TutorialType.Controls:
            case TutorialType.ControlsFromPause:
            case TutorialType.UniversalControls:
            case TutorialType.KeyboardControls:
            case TutorialType.XBoxControls:
            case TutorialType.PlayStationControls:
            case TutorialType.GenericGamepadControls:
            case TutorialType.DualJoyConsControls:
            case TutorialType.HandheldControls:
            case TutorialType.LeftJoyConControls:
            case TutorialType.RightJoyConControls:
            case TutorialType.SwitchControllerProControls:
                return true;
            default:
                return false;
        }
    }
}
