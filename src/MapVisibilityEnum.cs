/// <summary>
/// Invisible is 0, so new or unset entries start hidden.
/// </summary>
public enum MapVisibilityEnum {
    Invisible,
    Fogged,
    Visible
}
