using UnityEngine;

/// <summary>
/// Capsule displayed in the map upon entering the level, which contains the (first) player that is about to play the level.
/// </summary>
public class MapDeliveryCapsule : PoolObject
{
    /// <summary>
    /// Sound that is played when the capsule lands.
    /// </summary>
    [Tooltip("Sound that is played when the capsule lands.")]
    public AudioClip landingSound;

    /// <summary>
    /// Sound that is played when the doors open.
    /// </summary>
    [Tooltip("Sound that is played when the doors open.")]
    public AudioClip doorsSound;

    #region Cached references
    // What references do we need for this component?
    private PlayersManager _playersManager;
    private AudioManager _audio;
    private MapSprite _mapSprite;
    #endregion

    private int _playerSlot;

    protected override void Initialize()
    {
        base.Initialize();

        // Get cached references
        _playersManager = Managers.Players;
        _audio = Managers.Audio;
        _mapSprite = GetComponentInChildren<MapSprite>();
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        // The landing sound plays as soon as the capsule is popped from the pool, not when it is
        // deployed.
        _audio.Play(landingSound, gameObject, false, false, 1f, true);
    }

    public void SetPlayerSlot(int playerSlot)
    {
        _playerSlot = playerSlot;
    }

    public int GetPlayerSlot()
    {
        return _playerSlot;
    }

    /// <summary>
    /// Only places the capsule. Spawning the player happens later, in Delivery.
    /// </summary>
    public virtual void Deploy(Vector2 landingPosition)
    {
        SetPosition(landingPosition);
    }

    public void UpdateZ(int positionY)
    {
        _mapSprite.UpdateZ(positionY);
    }

    /// <summary>
    /// Actually deliver the content of the capsule.
    /// </summary>
    public void Delivery()
    {
        int playerSlot = GetPlayerSlot();
        BasePlayer newPlayer = _playersManager.GetPlayer(playerSlot);
        // Spawns the player for this capsule's slot and plays the door sound, but does not move
        // the player to the capsule.
        newPlayer.Spawn(playerSlot, SpawnCauseEnum.Player_DeliveryCapsule);

        _audio.Play(doorsSound, gameObject, false, false, 1f, true);
    }
}
