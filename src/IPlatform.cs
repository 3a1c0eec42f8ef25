/// <summary>
/// Something actors can stand on.
/// </summary>
public interface IPlatform {
    PlatformType GetPlatformType();
}
