using UnityEngine;

public class ServiceStationPlayer : BaseImmobilePlayer {
    public PlayerPaletteSprite calsatiaSprite;

    private Vector2 _basePosition;
    private PoolObject _repairStation;

    protected override void Initialize() {
        base.Initialize();

        // The sprite's starting position is kept as the anchor, so the per-Calsatia offset is not
        // added twice on a later slot change.
        _basePosition = calsatiaSprite.GetPosition();
        _repairStation = Managers.Pool.PopFromPool(Managers.Effects.serviceStationPrefab, transform);
    }

    protected override void SetPlayerSlot(int playerSlot) {
        base.SetPlayerSlot(playerSlot);

        CalsatiaInfo calsatiaInfo = Managers.PlayerInfo.GetCalsatiaInfo(GetState().calsatiaType);

        calsatiaSprite.SetSprite(calsatiaInfo.serviceStationSprite);
        calsatiaSprite.SetPalettes(GetState());
        calsatiaSprite.SetPosition(_basePosition + calsatiaInfo.serviceStationOffset);
        // The repair station stays on the unshifted anchor while the Calsatia is offset from it.
        _repairStation.SetPosition(_basePosition);
    }

    protected override PlayerUIType GetUiType() {
        return PlayerUIType.HealthOnly;
    }
}
