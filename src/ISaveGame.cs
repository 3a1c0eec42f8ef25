/// <summary>
/// A loaded save game of any version; EnsureIntegrity returns the current version, repaired.
/// </summary>
public interface ISaveGame {
    ISaveGame EnsureIntegrity(ref bool wasChanged);
}
