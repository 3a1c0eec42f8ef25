/// <summary>
/// Climb kinds: none, along an edge, or on a surface.
/// </summary>
public enum ClimbType{
    None, Edge, Surface
}
