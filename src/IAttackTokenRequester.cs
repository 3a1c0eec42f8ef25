/// <summary>
/// Marks the holders of attack tokens.
/// </summary>
public interface IAttackTokenRequester {
}
