/*
 * Drives a player-faction drone that leaves and returns to its master through a dock state
 * machine. SetMaster links the dock target selector to the master and hides the drone; Undock and
 * Dock request transitions that Update advances each frame. SetDockState applies each change's
 * effects on activation, retargeting and overlap prevention. The dock state also gates CanAttack,
 * so the drone can attack only while fully undocked.
 */
using UnityEngine;

public class DroneEntity : AIEntity {
    /// <summary>
    /// Compared against a squared distance, so docking completes inside 2 units of the master's
    /// center.
    /// </summary>
    private const float SqrDockDistance = 4;
    
    public enum DockStateEnum
    {
        Uninitialized,
        Undocking,
        Undocked,
        Docking,
        Docked
    }
    
    public CalsatiaType calsatia;
    
	private AITargeting _aiTargeting;
    private FollowTargetSelector _followEnemySelector;
    
    private DockTargetSelector _dockTargetSelector;
    /// <summary>
    /// Starts as Uninitialized, the enum default, until the first Undock; Undock uses that value to
    /// spawn the drone at the master.
    /// </summary>
    private DockStateEnum _dockState;

	// Use this for one-time initialization.
	protected override void Initialize () {
		base.Initialize();
        
        // Cache Follow Enemy Target Selector
        FollowTargetSelector[] aiTargetSelectors = GetComponents<FollowTargetSelector>();
        // Stops at the first selector that does not follow friendly targets; if none qualifies,
        // the field stays null.
        for (int i = 0; i < aiTargetSelectors.Length && _followEnemySelector == null; i++) {
            if (!aiTargetSelectors[i].followFriendlyTargets) {
                _followEnemySelector = aiTargetSelectors[i];
            }
        }
        
        _dockTargetSelector = GetComponent<DockTargetSelector>();
        _aiTargeting = GetComponent<AITargeting>();
	}

	protected override void Update () {
		base.Update();
        
        switch (_dockState) {
        // Undocking lasts a single frame: the next Update promotes it to Undocked.
        case DockStateEnum.Undocking:
            SetDockState(DockStateEnum.Undocked);
            break;
        
        case DockStateEnum.Docking:
            if (IsWithinDockDistance()) {
                SetDockState(DockStateEnum.Docked);
            }
            break;
        }
	}
    
    private bool IsWithinDockDistance() {
        // Example: an offset of (1.5, 1.5) gives 4.5, which is not under 4, so docking continues.
        return (_master.GetCenter() - GetCenter()).sqrMagnitude < SqrDockDistance;
    }
    
    public override void SetMaster(IEntity master) {
        base.SetMaster(master);
        
        _dockTargetSelector.Initialize(this, _master);
        SetGameObjectActive(false);
    }
    
    public void SetPreferredAttackDistance(Vector2 distance) {
        _followEnemySelector.SetTargetDistance(distance);
    } 
    
    public void SetTargetTypes(TargetTypeEnum[] targets) {
        _followEnemySelector.targetTypes = targets;
    }
    
    public override CanAttackEnum CanAttack() {
        CanAttackEnum canAttack = base.CanAttack();
        // Any state other than Undocked, including Undocking and Docking, turns an otherwise
        // enabled attack into Disabled_NotReady.
        if (canAttack == CanAttackEnum.Enabled && _dockState != DockStateEnum.Undocked) {
            canAttack = CanAttackEnum.Disabled_NotReady;
        }
        return canAttack;
    }
    
    public void Undock() {
        if (_dockState == DockStateEnum.Uninitialized) {
            SetPosition(_master.GetCenter());
            Spawn(SpawnCauseEnum.Drone_Undock);
        }
        SetDockState(DockStateEnum.Undocking);
    }
    
    public void Dock() {
        SetDockState(DockStateEnum.Docking);
    }
    
    private void SetDockState(DockStateEnum dockState) {
        // A request for the current state returns early, so retargeting and overlap settings are
        // applied once per change.
        if (_dockState != dockState) {
            _dockState = dockState;
            
            bool preventOverlap = true;
            switch (dockState) {
            case DockStateEnum.Docked:
                SetGameObjectActive(false);
                break;
            
            case DockStateEnum.Undocking:
                // Only an inactive drone, such as one that was Docked or hidden by SetMaster, is
                // moved to the master's center and shown again.
                if (!gameObject.activeInHierarchy) {
                    SetPosition(_master.GetCenter());
                    SetGameObjectActive(true);
                    SetVisible(true);
                }
                
                break;
              
            case DockStateEnum.Docking:
                _aiTargeting.Retarget();
                // Overlap prevention is off only while docking, letting the drone close in on the
                // master; the other transitions turn it back on.
                preventOverlap = false;
                break;
            
            case DockStateEnum.Undocked:
                _aiTargeting.Retarget();
                break;
            }
            
            _aiTargeting.SetPreventOverlap(preventOverlap);
        }
    }
      
    public DockStateEnum GetDockState() {
        return _dockState;
    }
    
    public override FactionEnum GetOriginalFaction() {
        return FactionEnum.Players;
    }
    
    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true) {
        base.OnIncomingDamage(result, source, react, popNumbers);
        
        if (result.effect == DamageEffectEnum.Damaged) {
            StartInvulnerability(0.2f, 1.5f);
        }
    }
    
    public bool IsDocking() {
        return GetDockState() == DockStateEnum.Docking;
    }
}
