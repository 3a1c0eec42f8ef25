public enum SideEnum {
    Left,
    Right,
    Random
}
