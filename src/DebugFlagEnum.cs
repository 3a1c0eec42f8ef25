/// <summary>
/// Debug switches. The thousands digit groups them by area.
/// </summary>
public enum DebugFlagEnum {

    /// <summary>
    /// Hides UI windows (DisplayWindow)
    /// </summary>
    HideUI = 105,
    /// <summary>
    /// Players do not start on planets
    /// </summary>
    AllowPlayerStartAnywhere = 110,
    /// <summary>
    /// Enemies are not spawned
    /// </summary>
    PuppeteerMode = 120,
    /// <summary>
    /// Bypasses buffer restrictions between player inputs
    /// </summary>
    DisableButtonDequeue = 130,



    /// <summary>
    /// Prevents the player from being damaged (IDamageAdjuster)
    /// </summary>
    InvulnerablePlayers = 1110,
    /// <summary>
    /// Prevents player damaging effects such as grab, knockback, etc.
    /// </summary>
    PlayersImmuneToDebuffs = 1115,
    /// <summary>
    /// Prevents the player's health from going below maximum
    /// </summary>
    InfiniteHealth = 1130,
    /// <summary>
    /// Guns use no ammo
    /// </summary>
    InfiniteAmmo = 1140,
    /// <summary>
    /// Ultimates charge instantly
    /// </summary>
    InfiniteUltimate = 1150,
    /// <summary>
    /// Disables ultimates
    /// </summary>
    DisableUltimate = 1155,
    /// <summary>
    /// Visual debug flag that gets activated exclusively when DisableUltimate is enabled
    /// </summary>
    DisableUltimateAura = 1158,
    /// <summary>
    /// All enemies start with 1 health
    /// </summary>
    EnemiesHaveOneHealth = 1160,
    /// <summary>
    /// Prevents enemies from losing health
    /// </summary>
    EnemiesHaveInfiniteHealth = 1170,



    /// <summary>
    /// Player colors turn grayscale when they are invulnerable
    /// </summary>
    TintPlayersWhenInvulnerable = 1510,
    /// <summary>
    /// Disables blinking during invulnerability
    /// </summary>
    DisableBlinking = 1520,


    /// <summary>
    /// Disables the application of stereo to sounds
    /// </summary>
    DisablePositionalAudio = 2120,
    /// <summary>
    /// Bypasses visibility checks prior to attacks (hell for CPUs)
    /// </summary>
    SkipOnScreenChecks = 2130,


    /// <summary>
    /// Skipped all module cooldown checks
    /// </summary>
    IgnoreModuleCooldown = 3110,
    /// <summary>
    /// All enemy modules unlocked 
    /// </summary>
    UnlockAllModules = 3120,
    /// <summary>
    /// Enemy modules are locked
    /// </summary>
    ReverseModuleUnlock = 3130,


    /// <summary>
    /// Bypasses HUD animations
    /// </summary>
    SkipStageIntro = 4110,
    /// <summary>
    /// HUD item drops happen instantly
    /// </summary>
    SkipCapsuleDelivery = 4120,
    /// <summary>
    /// Spawn invulnerability lasts a minimal amount of time
    /// </summary>
    DisableSpawnDamage = 4130,
    /// <summary>
    /// Spawn invulnerability is skipped completely
    /// </summary>
    SkipSpawnInvulnerability = 4140,


    /// <summary>
    /// Disables the death transition that transports you to the lobby
    /// </summary>
    SkipDeath = 5110,
    /// <summary>
    /// No delay before being reissued
    /// </summary>
    SkipReissueDelay = 5120,
    /// <summary>
    /// Colliding with the HUD no longer triggers eject
    /// </summary>
    DisableEject = 5130,


    /// <summary>
    /// Blocks posting a victory result (no credits, no ending)
    /// </summary>
    DisableVictory = 6110,
    /// <summary>
    ///  Bypasses victory transition (but still post a victory result)
    /// </summary>
    SkipVictory = 6120,
    /// <summary>
    /// Skips showing the credits after an ending
    /// </summary>
    SkipCredits = 6130,


    /// <summary>
    /// Debug switches for map enemies and map stages.
    /// </summary>
    AutoDestroyMapEnemies = 7110,
    /// <summary>
    /// No enemy contact
    /// </summary>
    DisableMapEnemyContact = 7120,
    /// <summary>
    /// No fog, all stages are visible
    /// </summary>
    DisableFogOfWar = 7130,
    DisableShieldAdvance = 7140,
    SpawnMapStagesOnPlayer = 7150,


    /// <summary>
    /// Tutorial conditions do not go away when met
    /// </summary>
    SkipTutorialRemoval = 8110,


    /// <summary>
    /// Debug switch for showing tutorials as popups.
    /// </summary>
    DisplayTutorialsAsPopups = 8120,


    MakeAllPlanetsNavigable = 9110
}
