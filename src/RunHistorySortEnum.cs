public enum RunHistorySortEnum {
    Time,
    Scrap
}
