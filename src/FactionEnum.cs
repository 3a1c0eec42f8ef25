public enum FactionEnum{
    //don't change these numbers without checking all scripts for places these are hardcoded
    Players = 0,
    Enemies = 1,
    Environment = 2
}
