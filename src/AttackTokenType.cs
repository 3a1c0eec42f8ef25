//larger tokens contain lesser tokens
public enum AttackTokenType {
    /// <summary>
    /// The order matters: a larger token covers the smaller ones.
    /// </summary>
    None,
    Normal,
    Elite,
    Boss
}
