public enum TargetTypeEnum {
    Actor,
    WeakPoint,
    Bullet,
    Structure,
    Other
}
