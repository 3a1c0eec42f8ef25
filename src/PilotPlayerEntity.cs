/*
 * Represents the player's ejected pilot, which waits for a replacement mecha. Spawn sets
 * targetability from fog hazards and, unless the pilot came from an ultimate eject, starts a
 * coroutine that runs the eject countdown on the player UI, raises the eject tutorial once, then
 * deploys a capsule carrying the mecha reissue. Dying cancels that coroutine before notifying the
 * player.
 */
using UnityEngine;
using System.Collections;

public class PilotPlayerEntity : PlayerEntity {
    /// <summary>
    /// Seconds after the countdown starts before the eject tutorial condition is raised.
    /// </summary>
    private const float EjectTutorialDelay = 1;
    
    [Tooltip("Type of this pilot.")]
    public PilotType pilot;
    
    /// <summary>
    /// Kept so CancelReissue can stop the pending delivery; null when none is running.
    /// </summary>
    private Coroutine _reissueCoroutine;
    
    public override void Spawn(Vector2 position, SpawnCauseEnum origin) {
        base.Spawn(position, origin);
        
        UpdateTargetableFlag();
		
        if (origin != SpawnCauseEnum.Player_UltimateEjectPilot) {
            _reissueCoroutine = StartCoroutine(DeliverMechaReissueCoroutine());
        }
    }
    
    public override bool IsPilot() {
        return true;
    }
    
    public override PilotType GetPilotType() {
        return pilot;
    }
    
    private IEnumerator DeliverMechaReissueCoroutine() {
        CanvasManager canvas = Managers.Canvas;
        PlayerUI playerUI = canvas.GetPlayerUI(_playerSlot);
        playerUI.SetEjectMode(EjectModeEnum.Arrival);
        
        // With the debug flag set, the countdown is skipped and the capsule is sent at once.
        if (!_debugManager.GetFlag(DebugFlagEnum.SkipReissueDelay)) {
            float reissueDelay = TimeConstants.MechaReissueTime;

            float cooldownEnd = Time.time + reissueDelay;
            float tutorialDisplayTime = Time.time + EjectTutorialDelay;
            bool tutorialDisplayed = false;
            while (Time.time < cooldownEnd) {
                // Refreshed every 0.1 seconds with the remaining and total time; a final call
                // after the loop reports 0.
                playerUI.SetEjectCountdown(cooldownEnd - Time.time, reissueDelay);
                if (!tutorialDisplayed && Time.time > tutorialDisplayTime) {
                    Managers.Tutorial.OnTutorialCondition(TutorialType.Eject, (BasePlayer) _player);
                    tutorialDisplayed = true;
                }
                
                yield return new WaitForSeconds(0.1f);
            }
            
            playerUI.SetEjectCountdown(0, reissueDelay);
        }
        
        var actionCapsule = (ActionDeliveryCapsule) Managers.Players.SpawnCapsule();
		
        // The mecha reissue should fall in from where the player ejected, not from the player,
        // in case he's falling out of the camera's view.
        float reissueTargetX = GetActiveForm().transform.position.x;
        
        actionCapsule.Deploy(actionCapsule.GetReissueX(reissueTargetX));
        actionCapsule.SetPlayerSlot(_playerSlot);
        actionCapsule.SetContent(ActionDeliveryCapsule.CapsuleContent.MechaReissue);
    }
	
    public override IEnumerator DeathCoroutine(DamageResult damageResult) {
        // If the player runs out of lives while we're still waiting to reissue,
        // don't reissue.
        CancelReissue();
        
        _player.OnPilotDied();

        // Go ahead and die for real.
        return base.DeathCoroutine(damageResult);
    }
    
    public void CancelReissue() {
        if (_reissueCoroutine != null) {
            StopCoroutine(_reissueCoroutine);
            _reissueCoroutine = null;
        }
    }
    
    private void UpdateTargetableFlag() {
        // Any fog hazard makes the pilot untargetable; the loop exits at the first one found.
        isTargetable = true;

        var hazards = Managers.Hazard.GetHazards();
        for (int i = 0; i < hazards.Count && isTargetable; i++) {
            if (hazards[i].GetHazardType() == HazardEnum.Fog) {
                isTargetable = false;
            }
        }
    }
    
    public override void ShowPlayerNumberHint(SpawnCauseEnum origin) {
        // The hint is created whatever the spawn origin.
        _hintsManager.CreatePlayerNumberHint(_playerSlot, this);
    }
}
