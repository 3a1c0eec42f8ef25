/// <summary>
/// Codes for each kind of game entity, grouped by range: ground units in the 1000s, water in the
/// 2000s, sky in the 3000s, robot drops in the 4000s, supporters in the 5000s, bosses in the
/// 10000s, turrets in the 15000s, and buildings in the 20000s.
/// </summary>
public enum EntityEnum {
    Unknown = 0,
    
    Player = 100,
    
    Environment = 200,

    //ground
    BipedMecha = 1010,
    TreadMecha = 1020,
    Tank = 1030,
    MissileTruck = 1040,
    Driller = 1050,
    Soldier = 1060,
    APC = 1070,

    //water
    Submarine = 2010,
    Gunboat = 2020,

    //sky
    Fighter = 3010,
    Bomber = 3020,
    /// <summary>
    /// Helicopter is 3040, and no member uses 3030.
    /// </summary>
    Helicopter = 3040,

    //Mecha enemy drops
    TankRobot = 4010,
    BomberRobot = 4020,
    DrillerRobot = 4030,
    HelicopterRobot = 4040,
    FighterRobot = 4050,

    //Mecha enemy supporter units
    ConvoyHelicopter = 5010,
    ConvoyTruck = 5020,


    //bosses
    Battleship = 10010,
    Supertank = 10020,
    ShieldGenerator = 10030,
    KnightRobotPrototype = 10040,
    KnightRobot = 10050,


    //Turrets
    Turret_Generic = 15010, 
    Turret_Shell = 15020,
    Turret_Missile = 15030,
    Turret_Beam = 15040,

    //building codes duplicated from BuildingEnum
    BrickBuilding = 20010,
    GardenBrickBuilding = 20020,
    Palace = 20030,
    ClockTower = 20040,
    GlassBuilding =  20050,
    RoundGlassBuilding = 20060,
    SlantedGlassBuilding = 20070
}
