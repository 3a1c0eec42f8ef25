/// <summary>
/// Enemy presence levels: light, medium, or strong.
/// </summary>
public enum EnemyPresenceEnum {
    Light, Medium, Strong
}
