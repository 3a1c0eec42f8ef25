/// <summary>
/// Button actions only: PlayerInput polls every value, and GetId maps each one to its Rewired action id.
/// </summary>
public enum InputActionEnum {
    Jump,
    Melee,
    Ranged,
    Shapeshift,
    Module1,
    Module2,
    Menu,
    Accept,
    Cancel,
    Start,
    DebugMenu
}
