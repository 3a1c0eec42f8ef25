/// <summary>
/// Scores elements for RandomUtils.PickRandomHighestScoring.
/// </summary>
public interface IScorer<T> {
    int GetScore(T item);
}
