/// <summary>
/// Form kinds: none, pilot, humanoid, or beast.
/// </summary>
public enum FormType{
    None, Pilot, Humanoid, Beast
}
