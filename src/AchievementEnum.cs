/// <summary>
/// Codes in the 1000s are per-calsatia, with the hundreds digit marking the calsatia: 1 Medusa, 2
/// Ogmios, 3 Isis. The 2000s are bosses, the 3000s unlocks and collection, and the 4000s and 5000s
/// are feats.
/// </summary>
public enum AchievementEnum{
    Unknown = 0,

    //CodeNames: <= 4 digits: 
    //          <= 2 digits, leftmost: Stage
    //          { specialty = most significant digit, category = second }

    Medusa_FinishGame = 1110,
    /// <summary>
    /// Values are identifiers and must stay unique. Renumbering changes which achievement a stored
    /// code refers to.
    /// </summary>
    Medusa_DestroyBuildingFarAway = 1120,
    Medusa_DestroyByProjectedArrow = 1130,
    Medusa_DestroyByThrownPetrifiedEnemy = 1140,
    Medusa_JuggleDriller = 1150,

    Ogmios_FinishGame = 1210,
    Ogmios_DestroyCityWithPunches = 1220,
    Ogmios_CompleteStageMindControl = 1230,
    Ogmios_GrabFarAwayEnemy = 1240,
    Ogmios_PoisonEnemies = 1250,

    Isis_FinishGame = 1310,
    Isis_DestroyClockTowerWithSarcophagus = 1320,
    Isis_DestroyEnemyByFarAwayDrop = 1330,
    Isis_SetBuildingsOnFire = 1340,
    Isis_DestroyEnemyWithoutLooking = 1350,

    DestroyBattleship = 2010,
    DestroySuperTank = 2020,
    DestroyShieldGenerator = 2030,
    DestroyKnightRobotPrototype = 2040,
    DestroyKnightRobot = 2050,

    UnlockAllModules = 3010,
    UnlockAllShortcuts = 3020,
    UnlockAllRedColors = 3030,
    UnlockAllCalsatiaColors = 3040,
    OneCreditClear = 3050,

    DestroyHeliWithTank = 4010,
    BurnBridge = 4020,
    JumpOnMultipleEnemies = 4030,
    ParryBullets = 4040,
    DestroyEnemiesFromDifferentForms = 4050,
    DestroyByStormLightning = 4110,
    DestroyBySupplyCapsule = 4120,
    DestroyPreventingTransformation = 4130,
    FullHearts = 4140,
    CompleteStageUsingUltimate = 4150,
    ModulesOnEverySlot = 5010,
    ThreeDronesAtOnce = 5020,
    HealByRewinding = 5030,
    HitThreeEnemiesSwordBeam = 5040,
    DestroyFighterRobotWithHammerRockets = 5050,
}
/// <summary>
/// Tag codes for what caused an achievement-relevant event. The numbering scheme is separate from
/// AchievementEnum.
/// </summary>
public enum AchievementPropertyEnum{
    Ogmios_Punch = 1110,
    Medusa_Arrow = 1210,
    Isis_Sarcophagus = 1310,
    Isis_Ankh = 1320,
    Building_ClockTower = 2110,
    Ultimate = 3110,
    Module_HammerRockets = 4110,
}
