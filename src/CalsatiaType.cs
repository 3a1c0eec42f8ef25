/// <summary>
/// Calsatia types. Unknown is 0, so it is the default.
/// </summary>
public enum CalsatiaType{
    Unknown, Ogmios, Medusa, Isis, Nova
}
