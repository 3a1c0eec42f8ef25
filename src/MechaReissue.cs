using UnityEngine;

/// <summary>
/// Mecha icon that a player can get in, independently of whether there are mechas available in the pilot pool.
/// </summary>
public class MechaReissue : PlayerOwnedItem
{
    public PlayerPaletteSprite sprite;

    /// <summary>
    /// Prefab of the explosion if the reissue mecha detonates (e.g. if the pilot dies).
    /// </summary>
    [Tooltip("Prefab of the explosion if the reissue mecha detonates (e.g. if the pilot dies).")]
    public PoolObject explosionPrefab;

    #region Cached references
    // What references do we need for this component?
    private GameState _gameState;
    private HintsManager _hintsManager;
    private Collider2D _collider;
    #endregion

    private CalsatiaInfo _calsatiaInfo;

    protected override void Initialize()
    {
        base.Initialize();

        // Get cached references
        _gameState = Managers.GameState;
        _hintsManager = Managers.Hints;
        _collider = GetComponent<Collider2D>();
    }

    public override void SetPlayerSlot(int playerSlot)
    {
        base.SetPlayerSlot(playerSlot);
        // A player number hint is attached each time a slot is set. Remove clears the Main hint
        // for this object.
        _hintsManager.CreatePlayerNumberHint(playerSlot, this);

        PlayerState playerState = _gameState.GetPlayerState(playerSlot);

        _calsatiaInfo = Managers.PlayerInfo.GetCalsatiaInfo(playerState.calsatiaType);

        // The sprite sits at the powered-off offset. The rider is placed at that same offset when
        // boarding.
        sprite.transform.localPosition = _calsatiaInfo.poweredOffOffset;
        sprite.SetSprite(_calsatiaInfo.powerOffSprite);
        sprite.SetPalettes(playerState);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        PlayerForm form = collider.GetComponent<PlayerForm>();

        if (form != null)
        {
            PlayerEntity player = form.GetPlayerEntity();

            // Ride the mecha if the owner's pilot is alive
            if (player.GetPlayerState().playerSlot == _playerSlot && player.GetHealth() > 0 && player.IsPilot())
            {
                Managers.Players.RideMechaAction(player.GetPlayerState(), transform.position + (Vector3)_calsatiaInfo.poweredOffOffset);
                // Removed straight after boarding so it cannot be ridden twice.
                Remove(RemoveReasonEnum.Reinitialization);
            }
        }
    }

    public override void OnPlayerDead()
    {
        PoolObject exp = Managers.Pool.PopFromPool<PoolObject>(explosionPrefab);
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        // The explosion is placed on the box collider centre, not on the transform pivot.
        exp.SetPosition(transform.position + (Vector3)boxCollider.offset);
        // Called after the explosion is spawned, so the base handling runs once the blast is
        // already in place.
        base.OnPlayerDead();
    }

    public override Bounds GetBounds()
    {
        return _collider.bounds;
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        _hintsManager.RemoveHint(HintType.Main, this, reason);
        base.Remove(reason);
    }
}
