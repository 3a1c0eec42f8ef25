/// <summary>
/// WeakPoint relies on the order None < Minor < Major < Full.
/// </summary>
public enum OcclusionEnum {
    None,
    Minor,
    Major,
    Full
}
