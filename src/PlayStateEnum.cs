public enum PlayStateEnum {
    Preloading,
    StageIntro,
    Playing,
    Paused,
    PausedPlusNewPlayer,
    NewPlayer,
    Continue,
    GameOver,
    Victory,
    ChoosingSector,
    ActionCutscene,
    MapCutscene
}
