/// <summary>
/// Names of the input actions (short for prompts, long for the remapping menu) and the remapping
/// messages, for the current language. The localizers assign every field.
/// </summary>
public static class InputStrings {
    /// <summary>
    /// System actions used by the menus.
    /// </summary>
    public static string Start_Short;
    public static string Start_Long;
    public static string OpenMenu_Short;
    public static string OpenMenu_Long;
    public static string Accept_Short;
    public static string Accept_Long;
    public static string Cancel_Short;
    public static string Cancel_Long;

    /// <summary>
    /// Directions, with the two axes first and then each single direction.
    /// </summary>
    public static string Horizontal_Short;
    public static string Horizontal_Long;
    public static string Vertical_Short;
    public static string Vertical_Long;
    public static string Up_Short;
    public static string Up_Long;
    public static string Down_Short;
    public static string Down_Long;
    public static string Left_Short;
    public static string Left_Long;
    public static string Right_Short;
    public static string Right_Long;

    /// <summary>
    /// Gameplay buttons, matching InputActionEnum from Jump to Module2.
    /// </summary>
    public static string Jump_Short;
    public static string Jump_Long;
    public static string Melee_Short;
    public static string Melee_Long;
    public static string Ranged_Short;
    public static string Ranged_Long;
    public static string Shapeshift_Short;
    public static string Shapeshift_Long;
    public static string Module1_Short;
    public static string Module1_Long;
    public static string Module2_Short;
    public static string Module2_Long;

    /// <summary>
    /// Messages of the remapping menu; like every field here, they stay null until a localizer
    /// assigns them.
    /// </summary>
    public static string ChangeBindingDescription;
    public static string EnterNewBinding;
    public static string IsNowBound;
    public static string WarningUnbound;
    public static string CouldNotChangeCannotRebind;
    public static string CouldNotChangeAlreadyBound;
}
