/// <summary>
/// While the spaceship scene is in PlayerSelect mode, every player spawns as the
/// calsatiaSelectPlayer prefab; in every other mode the base prefab choice applies. The scene
/// manager is cast to SpaceshipSceneManager once, in Initialize.
/// </summary>
public class SpaceshipPlayersManager : PlayersManager
{
    public CalsatiaSelectPlayer calsatiaSelectPlayer;
    
    private SpaceshipSceneManager _spaceshipSceneManager;

    protected override void Initialize()
    {
        base.Initialize();

        _spaceshipSceneManager = (SpaceshipSceneManager)Managers.Scene;
    }

    protected override BasePlayer GetPlayerPrefab(SpawnCauseEnum origin, PlayerState state)
    {
        // Players show as the calsatia-select avatar only during PlayerSelect.
        if (_spaceshipSceneManager.GetMode() != SpaceshipSceneManager.Mode.PlayerSelect)
        {
            return base.GetPlayerPrefab(origin, state);
        }

        return calsatiaSelectPlayer;
    }
}
