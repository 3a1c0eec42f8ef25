public enum PlayerUIScaleEnum {
    Any,
    SinglePlayer,
    TwoPlayers,
    ThreeOrFourPlayers
}
