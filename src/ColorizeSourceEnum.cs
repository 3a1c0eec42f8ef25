//the reasons why a ColorizePackage can be applied
public enum ColorizeSourceEnum {
    /// <summary>
    /// Reasons a colour package can be applied.
    /// </summary>
    None, Debuff, LowHealth, Death
}
