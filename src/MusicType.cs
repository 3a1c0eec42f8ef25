public enum MusicType {
    /// <summary>
    /// GetMusicUsage returns this for any stage type it does not list.
    /// </summary>
    Undefined,
    Intro,
    WorldMap,
    City,
    Squad,
    Battleship,
    MiniBoss,
    MidGameBoss,
    FinalBoss,
    FinalBossDefeat,
    Spaceship,
    Credits
}
