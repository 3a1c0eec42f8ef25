/*
 * Tracks an actor's active physical states as a duplicate-free list, plus the action it is
 * performing and a speed factor. Queries such as CanMove, CanAct and CanAttack combine the current
 * action with per-state rules, scanning the list through Any. SetState, StartAction and EndAction
 * notify OnStateChanged listeners, with action changes reported as PhysicalStateEnum.Undefined.
 */
using System;
using System.Collections.Generic;

public class PhysicalState {
    private List<PhysicalStateEnum> _states = new List<PhysicalStateEnum>();
    private ActionCategory _currentAction = ActionCategory.None;
    private float _speedFactor = 1;
    
    public delegate void PhysicalStateChangeDelegate(PhysicalStateEnum state, bool enabled);
    public event PhysicalStateChangeDelegate OnStateChanged;
    
    public void Reset() {
        // Clears without raising OnStateChanged, so listeners are not told about the removed
        // states.
        _states.Clear();
        _currentAction = ActionCategory.None;
        _speedFactor = 1;
    }
    
    public bool IsHurt() {
        return Any((PhysicalStateEnum state) => state.IsHurtState());
    }
    
    public bool CanMove() {
        // Movement requires no current action at all, unlike CanAct, which allows interrupting
        // one.
        return _currentAction == ActionCategory.None && !(Any((PhysicalStateEnum state) => state.PreventsMovement()));
    }

    public bool CanAct(ActionCategory category) {
        return CanInterrupt(_currentAction, category) && !(Any((PhysicalStateEnum state) => state.PreventsActions()));
    }
    
    public bool CanUseThrusters() {
        return !(Any((PhysicalStateEnum state) => state.PreventsThrusters()));
    }
    
    private bool CanInterrupt(ActionCategory currentAction, ActionCategory newAction) {
        if (currentAction == ActionCategory.Module) {
            // A Module action is ranked as Uninterruptible, so it blocks the same categories.
            currentAction = ActionCategory.Uninterruptible;
        }
        // A new action interrupts only when its enum value is strictly greater; an equal category
        // does not interrupt.
        return (int) currentAction < (int) newAction;
    }
    
    public CanAttackEnum CanAttack() {
        return !(Any((PhysicalStateEnum state) => state.PreventsShooting())) ? 
            CanAttackEnum.Enabled : 
            CanAttackEnum.Disabled_NotReady;
    }
    
    public bool CanStomp() {
        return !IsState(PhysicalStateEnum.Ultimate) && !IsState(PhysicalStateEnum.Vanished);
    }
    
    public bool IsInHitStop() {
        return IsState(PhysicalStateEnum.AttackerHitStop) || IsState(PhysicalStateEnum.DefenderHitStop);
    }
    
    public bool CanRecoverFromThrow() {
        return !(Any((PhysicalStateEnum state) => state.PreventsThrowRecovery()));
    }
    
    public bool IsParalyzed() {
        return Any((PhysicalStateEnum state) => state.Paralyzes());
    }
    
    public bool IsIngravid() {
        return Any((PhysicalStateEnum state) => state.IsIngravid());
    }
    
    public bool IsFreeFall() {
        return Any((PhysicalStateEnum state) => state.IsFreeFall());
    }
    
    public bool ShouldReleaseGrab() {
        return Any((PhysicalStateEnum state) => state.ForcesGrabRelease());
    }
    
    public bool IsClung() {
        return Any((PhysicalStateEnum state) => state.IsClung());
    }
    
    public float GetSpeedFactor() {
        // Paralysis reports 0 without changing the stored factor, which applies again once
        // paralysis ends.
        return !IsParalyzed() ? _speedFactor : 0;
    }
    
    public void SetSpeedFactor(float factor) {
        _speedFactor = factor;
    }
    
    public void SetState(PhysicalStateEnum state, bool enabled) {
        bool changed = false;
        // Adding a present state or removing an absent one changes nothing and raises no event.
        if (enabled && !_states.Contains(state)) {
            _states.Add(state);
            changed = true;
        } else if (!enabled && _states.Contains(state)) {
            _states.Remove(state);
            changed = true;
        }
        
        if (changed && OnStateChanged != null) {
            OnStateChanged(state, enabled);
        }
    }
    
    public bool IsState(PhysicalStateEnum state) {
        return _states.Contains(state);
    }
    
    public bool IsAnyState(PhysicalStateEnum[] checkStates) {
        bool isState = false;
        for (int i = 0; i < checkStates.Length && !isState; i++) {
            isState = _states.Contains(checkStates[i]);
        }
        return isState;
    }
    
    public void StartAction(ActionCategory action) {
        _currentAction = action;
        
        if (OnStateChanged != null) {
            // Undefined signals an action change; enabled is true on start and false on end.
            OnStateChanged(PhysicalStateEnum.Undefined, true);
        }
    }
    
    public void EndAction() {
        _currentAction = ActionCategory.None;
       
        if (OnStateChanged != null) {
            OnStateChanged(PhysicalStateEnum.Undefined, false);
        }
    }

    public override string ToString() {
        // Produces text such as [State (A, B)], listing states in insertion order.
        var result = "[State (";
        var first = true;
        for (var i = 0; i < _states.Count; i++) {
            if (first) {
                first = false;
            } else {
                result += ", ";
            }
            result += _states[i].ToString();
        }
        result += ")]";
        return result;
    }
    
    private bool Any(Func<PhysicalStateEnum, bool> condition) 
    {
        bool result = false;
        // The condition runs in the loop's increment and the test stops at the first match; an
        // empty list yields false.
        for (int i = 0; i < _states.Count && !result; result = condition(_states[i]), i++);
        return result;
    }
}
