/// <summary>
/// NotDefined is 0, the value an unset field has.
/// </summary>
public enum MapDirection {
    NotDefined,
    Neutral,
    North,
    East,
    South,
    West
}
