public enum TutorialMode {
    Popup,
    MainMenu,
    Pause,
    PauseMenu
}
