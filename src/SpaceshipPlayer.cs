/*
 * Shows a player inside the spaceship scene. When a slot is assigned, the Calsatia sprite,
 * palettes and offset come from that type's info, and the pilot sprite takes the player's
 * palettes. DeployFromShip plays the deploy animation with a delayed sound, and SetReadyToLeave
 * reports the player to the spaceship scene manager.
 */
using UnityEngine;

public class SpaceshipPlayer : BaseImmobilePlayer {
    public PlayerPaletteSprite calsatiaSprite;
    public PlayerPaletteSprite pilotSprite;
    public AudioClip deploySound;
    public float deploySoundDelay;
    
    private Animator _animator;
    private SpaceshipSceneManager _spaceshipSceneManager;
    private Vector2 _basePosition;

    protected override void Initialize() {
        base.Initialize();

        // The cast throws if the current scene manager is not a SpaceshipSceneManager.
        _spaceshipSceneManager = (SpaceshipSceneManager) _sceneManager;
        _animator = GetComponent<Animator>();
        // Kept as an anchor so each slot change applies the per-type offset to the starting
        // position instead of stacking offsets.
        _basePosition = calsatiaSprite.GetPosition();
    }

    protected override void SetPlayerSlot(int playerSlot) {
        base.SetPlayerSlot(playerSlot);

        CalsatiaInfo calsatiaInfo = Managers.PlayerInfo.GetCalsatiaInfo(GetState().calsatiaType);
        calsatiaSprite.SetSprite(calsatiaInfo.serviceStationSprite);
        calsatiaSprite.SetPalettes(GetState());
        calsatiaSprite.SetPosition(_basePosition + calsatiaInfo.serviceStationOffset);
        pilotSprite.SetPalettes(_playerState, true);
    }
    
    public void DeployFromShip() {
        _animator.SetTrigger("Calsatia Deploy");
        // The sound plays deploySoundDelay seconds after the trigger is set; nothing waits for the
        // animation itself.
        StartCoroutine(TimeUtils.DoAfterSeconds(() => {
            Managers.Audio.Play(deploySound, gameObject, false, false, 1f, false, true, true, true);
        }, deploySoundDelay));
    }

    public void SetReadyToLeave() {
        _spaceshipSceneManager.ReadyToLeave(this);
    }
    
    protected override PlayerUIType GetUiType() {
        return PlayerUIType.HealthOnly;
    }
}
