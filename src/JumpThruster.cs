/*
 * Single thruster that, on initialization, pops a fire effect from the pool under itself. It
 * drives the fire's Power animator integer and its child bubble emitter from the thruster state.
 */
using UnityEngine;

public class JumpThruster : SafeBehaviour {
    Animator _fireAnimator;
    Parent _bubbleEmitter;

    //Cache
    protected override void Initialize() {
        base.Initialize();
        var fire = Managers.Pool.PopFromPool<PoolObject>(Managers.Effects.jumpThrusterFirePrefab, transform);
        fire.SetPosition(GetPosition());
        _fireAnimator = fire.GetComponent<Animator>();
        _bubbleEmitter = fire.GetComponentInChildren<Parent>();
    }

    //Logic;
    public void SetState(ThrusterStateEnum state) {
        // Forces initialization so the fire exists even if this is called before Initialize.
        EnsureInitialized();
        _fireAnimator.SetInteger("Power", state.GetThrusterPower());
        // The bubble emitter is active only in the water hover state.
        _bubbleEmitter.SetGameObjectActive(state == ThrusterStateEnum.WaterHover);
    }

    public void SetRotation(float rotation) {
        EnsureInitialized();
        _fireAnimator.transform.SetRotation(rotation);
    }   
}
