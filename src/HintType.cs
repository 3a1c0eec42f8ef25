/// <summary>
/// Hint kinds; Main is the only one defined.
/// </summary>
public enum HintType {
    Main
}
