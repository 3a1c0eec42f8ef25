public enum PlayerUIType {
    None,
    HealthOnly,
    Full
}
