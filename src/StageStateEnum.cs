public enum StageStateEnum {
    Normal,
    Easy,
    ExtraEasy,
    Fleeing,
    Exploding,
    Destroyed
}
