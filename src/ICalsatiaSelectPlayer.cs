/// <summary>
/// A player that picks a Calsatia in a select menu.
/// </summary>
public interface ICalsatiaSelectPlayer {
    void OnCalsatiaChosen(CalsatiaType calsatia);
}
