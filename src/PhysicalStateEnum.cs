/// <summary>
/// Spaced by 10. BaseAction.ActionStateEnum casts its values to this enum, so Dash (40), Frictionless (90)
/// and Guarding (110) must keep their numbers.
/// </summary>
public enum PhysicalStateEnum {
    Undefined = 0,
    Moving = 10,
    Flipping = 20,
    ActionChain = 30,
    Dash = 40,
    HitStun = 50,
    AttackerHitStop = 60,
    DefenderHitStop = 70,
    Ingravid = 80,
    Frictionless = 90,
    Grabbed = 100,
    Guarding = 110,
    Thrown = 120,
    Frozen = 130,
    Petrified = 140,
    MindControlled = 150,
    ClungToEdge = 160,
    ClungToSurface = 170,
    Shapeshifting = 180,
    Shielded = 190,
    Rewinding = 200,
    Vanished = 210,
    Ultimate = 220,
    Intro = 230,
    Dying = 240
}
