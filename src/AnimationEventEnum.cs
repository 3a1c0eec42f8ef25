//must match the name of the respective Animation Event

public enum AnimationEventEnum {
    /// <summary>
    /// Names must match the Animation Event names exactly, while the numbers group movement,
    /// shooting and sound.
    /// </summary>
    Unknown = 0,

    StartMovement = 100,
    StopMovement = 110,

    Throw = 200,
    Shoot = 210,
    FreeShoot = 220,

    PlaySound = 300,
    StartSound = 310,
    StopSound = 320
}
