public enum SideProgressionEnum {
    Fixed,
    Alternating,
    Random,
    Closest
}
