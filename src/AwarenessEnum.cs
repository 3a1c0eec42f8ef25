/// <summary>
/// Awareness levels spaced by tens: unaware, discovered, aware, and lost.
/// </summary>
public enum AwarenessEnum {
    Unaware = 10,
    Discovered = 20,
    Aware = 30,
    Lost = 40
}
