public enum UIDisplayEnum {
    Scrap,
    Cores,
    Credits,
    CurrentWorld,
    PressStartToJoin
}
