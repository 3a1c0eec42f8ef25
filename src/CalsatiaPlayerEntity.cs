/*
 * Player entity whose extra behaviour centres on pilot ejection: charge goes to the eject
 * component, sometimes as a traveling pickup, and death ejects the pilot when allowed instead of
 * removing the entity. It also counts filled module slots at each stage start for an achievement
 * and briefly shows a player number hint in multiplayer.
 */
using System.Collections;
using UnityEngine;

public class CalsatiaPlayerEntity : PlayerEntity {
    [Tooltip("Calsatia type.")]
    public CalsatiaType calsatia;

    private const float MultiplayerHintDelay = 1.4f;

    private PickupManager _pickupManager;
    private PlayerEject _eject;

    protected override void Initialize() {
        base.Initialize();
        _pickupManager = Managers.Pickup;
        _eject = GetComponent<PlayerEject>();
        Managers.Event.onStageStart += CheckCalsatiaAchievements;
    }

    public override CalsatiaType GetCalsatiaType() {
        return calsatia;
    }

    protected override void ScheduleAddCharge(float charge, Vector2 position) {
        // While the eject component exists and its cooldown is positive, charge is sent as an
        // EjectCharge pickup traveling from the position; otherwise the base handling applies.
        if (_eject != null && _player.GetState().ejectCooldown > 0f) {
            var pickup = _pickupManager.CreatePickupTraveler(position, PickupType.EjectCharge, _player);
            pickup.charge = charge;
        } else {
            base.ScheduleAddCharge(charge, position);
        }
    }

    public override void AddEjectCharge(float charge) {
        _eject.AddCharge(charge);
    }

    protected override void PostDeath() {
        // Eject
        if (_player.CanEject()) {
            _playersManager.EjectPilot(this, SpawnCauseEnum.Player_EjectPilot);
        } else {
            base.PostDeath();
        }
    }

    public override bool IsPilot() {
        return false;
    }

    private void CheckCalsatiaAchievements() {
        int modulesCount = 0;
        var calsatiaModules = GetPlayerState().calsatiaModules;
        for (int i = 0; i < calsatiaModules.Length; i++) {
            for (int j = 0; j < calsatiaModules[i].activeModules.Length; j++) {
                if (!calsatiaModules[i].activeModules[j].IsEmpty()) {
                    modulesCount++;
                }
            }
            for (int j = 0; j < calsatiaModules[i].passiveModules.Length; j++) {
                if (!calsatiaModules[i].passiveModules[j].IsEmpty()) {
                    modulesCount++;
                }
            }
        }
        // Counts non-empty active and passive slots across all module sets; the achievement fires
        // only at exactly 10.
        if (modulesCount == 10) {
            Managers.Achievements.OnAchievement(AchievementEnum.ModulesOnEverySlot);
        }
    }

    public override void ShowPlayerNumberHint(SpawnCauseEnum origin) {
        // Shown only for pre-existing spawns, with more than one player counted and the stage
        // intro not skipped by the debug flag.
        if (origin == SpawnCauseEnum.Player_PreExisting && Managers.GameState.GetPlayerCount(true) > 1 && !Managers.Debug.GetFlag(DebugFlagEnum.SkipStageIntro)) {
            StartCoroutine(TemporaryPlayerHintCoroutine());
        }
    }

    /// <summary>
    /// The hint appears after a fixed delay and is removed after the blinking time of the
    /// post-intro invulnerability.
    /// </summary>
    private IEnumerator TemporaryPlayerHintCoroutine() {
        yield return new WaitForSeconds(MultiplayerHintDelay);
        var hint = _hintsManager.CreatePlayerNumberHint(_playerSlot, this);
        yield return new WaitForSeconds(TimeConstants.CalsatiaPostIntroInvulTimes.blinking);
        hint.Remove(RemoveReasonEnum.TimeOut);
    }
}
