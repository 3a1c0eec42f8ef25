/*
 * Passive module that gives a player form a companion drone. SetPlayerForm sets up the drone and
 * subscribes to the form's spawn and actor events. Those events undock the drone on certain spawn
 * causes and when shapeshifting into the form, dock it when shapeshifting out, and kill or remove
 * it on death. The start of a stage also undocks it if this form is active. Remove returns the
 * drone and unsubscribes the form handlers.
 */
using UnityEngine;

public class DroneModule : PassiveModule {
    public CalsatiaMaterial[] dronePalettes;

    public PoolObject gunPrefab;
    public TargetTypeEnum[] targetTypes;
    public Vector2 attackDistance;

    private DroneEntity _drone;
    private ModuleManager _moduleManager;

    protected override void Preload(PoolManager pool, int instances = -1) {
        base.Preload(pool, instances);

        gunPrefab.EnsurePreloaded(pool, instances);
    }

    protected override void Initialize() {
        base.Initialize();

        _moduleManager = Managers.Module;

        // This stage-start handler is added once at initialization, separately from the per-form
        // handlers added in SetPlayerForm.
        Managers.Event.onStageStart += OnStageStart;
    }

    /// <summary>
    /// Pops a drone matching the player's calsatia type, arms it with the gun and tints it with
    /// that calsatia's palette. Each call pops a new drone and adds handlers again.
    /// </summary>
    public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm playerForm, int moduleIndex, bool isPassive) {
        base.SetPlayerForm(moduleHandler, playerForm, moduleIndex, isPassive);

        PlayerState state = _entity.GetPlayerState();
        DroneEntity dronePrefab = _moduleManager.GetDronePrefab(state.calsatiaType);
        _drone = _pool.PopFromPool<DroneEntity>(dronePrefab);
        _drone.SetMaster(playerForm.GetEntity());
        _drone.GetComponentInChildren<Anchor>().AddObject(gunPrefab);
        _drone.GetSpriteRenderer().material = GetDronePalette(state.calsatiaType);
        _drone.SetTargetTypes(targetTypes);
        _drone.SetPreferredAttackDistance(attackDistance);

        _playerForm.onSpawn += OnSpawn;
        _playerForm.onActorEvent += OnActorEvent;
    }

    /// <summary>
    /// Returns the first palette whose calsatia matches, or null when none does, which leaves the
    /// drone with no material.
    /// </summary>
    private Material GetDronePalette(CalsatiaType calsatia) {
        Material dronePalette = null;
        for (int paletteIndex = 0; paletteIndex < dronePalettes.Length && dronePalette == null; paletteIndex++) {
            if (dronePalettes[paletteIndex].calsatia == calsatia) {
                dronePalette = dronePalettes[paletteIndex].material;
            }
        }

        return dronePalette;
    }

    private void OnSpawn(SpawnCauseEnum cause) {
        switch (cause) {
            case SpawnCauseEnum.Player_DeliveryCapsule:
            case SpawnCauseEnum.Player_RideCalsatia:
            case SpawnCauseEnum.Player_UltimateCalsatiaRebirth:
                Undock();
                break;
        }
    }

    private void OnActorEvent(ActorEventType characterEvent) {
        switch (characterEvent) {
            case ActorEventType.ShapeshiftInto:
                Undock();
                break;
            case ActorEventType.ShapeshiftOutOf:
                _drone.Dock();
                break;
            case ActorEventType.Death:
                // A drone that is active is killed in place. An inactive one is removed directly
                // with the Destroyed reason.
                if (_drone.gameObject.activeSelf) {
                    _drone.InstantKill();
                } else {
                    _drone.Remove(RemoveReasonEnum.Destroyed);
                }
                break;
        }
    }

    private void OnStageStart() {
        // Makes sure initialization has run before the handler reads _entity.
        EnsureInitialized();

        // Only the form currently in use undocks its drone.
        if (_entity.GetActiveForm() == _playerForm) {
            Undock();
        }
    }

    private void Undock() {
        // A drone with no health left is not undocked.
        if (_drone.GetHealth() > 0) {
            _drone.Undock();
        }
    }

    public override void Remove(RemoveReasonEnum reason) {
        base.Remove(reason);

        _drone.Remove(reason);

        // The form handlers are unsubscribed only when a form was set.
        if (_playerForm != null) {
            _playerForm.onSpawn -= OnSpawn;
            _playerForm.onActorEvent -= OnActorEvent;
        }
    }

    [System.Serializable]
    public class CalsatiaMaterial {
        public CalsatiaType calsatia;
        public Material material;
    }
}
