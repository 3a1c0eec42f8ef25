/// <summary>
/// Kinds of actor events: death, shapeshifting in or out, and visibility changes.
/// </summary>
public enum ActorEventType {
    Death,
    ShapeshiftInto,
    ShapeshiftOutOf,
    SetVisible,
    SetInvisible
}
