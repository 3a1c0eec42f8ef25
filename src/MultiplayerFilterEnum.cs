public enum MultiplayerFilterEnum {
    Any,
    All,
    SinglePlayer,
    MultiPlayer
}
