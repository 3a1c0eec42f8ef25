using UnityEngine;
using System.Collections;

/// <summary>
/// Particle emitter that follows a parent and keeps its live particles for a while after removal.
/// </summary>
public class ChildEmitter : Child {
    //Physics
    public float lifeTimeAfterDeactivation = 5;

    //Behavior
    public bool pauseIfImmobile = true;
    public bool pauseIfDestroyed = true;
    public bool pauseUnderwater;
    public bool pauseAboveWater;

    FluidManager _fluidManager;
    ParticleSystemWrapper _particles;
    bool _flipped;
    bool _removing;
    Parent _parentEmitter;

    //Cache
    protected override void Initialize() {
        _particles = GetComponent<ParticleSystemWrapper>();
        base.Initialize();
        _fluidManager = Managers.Fluid;
    }

    //Logic
    public override void SetParent(SafeBehaviour parent, MoveParams moveParams) {
        base.SetParent(parent, moveParams);
        //Emitter
        _parentEmitter = (Parent)parent;
        _particles.SetParent(_parentEmitter);
    }

    //Automatic
    void OnEnable() {
        //Reset z
        SetZ(_particles.GetReferenceRenderer(), 0);
        //Start emitting
        _particles.SetEmission(true);
        //No longer removing
        _removing = false;
    }

    /// <summary>
    /// While removing, emission stays off and flipping is no longer tracked.
    /// </summary>
    protected override void Update() {
        base.Update();

        //If removing no need to check if emission should be paused
        if(!_removing) {
            //Emit only if not paused by condition
            bool shouldEmit = ShouldEmit();
            _particles.SetEmission(shouldEmit);

            //Check flipping
            bool flipped = _parent.transform.lossyScale.x < 0;
            // SetFlipped is called only when the parent's sign of scale changes, not every frame.
            if(_flipped != flipped) {
                _flipped = flipped;
                _particles.SetFlipped(_flipped);
            }
        }
    }

    bool ShouldEmit() {
        //If removing just stop emission
        bool shouldEmit = !_removing;

        //Change according to setup state
        shouldEmit = shouldEmit && _parent.IsActive();

        //If linked to emitter, maybe emission is paused
        if(pauseIfDestroyed && _parentEmitter != null) {
            shouldEmit = shouldEmit && !_parentEmitter.IsDestroyed();
        }
        //If linked to emitter and only emitting when moving
        if(pauseIfImmobile && _parentEmitter != null) {
            shouldEmit = shouldEmit && _parentEmitter.IsMoving();
        }
        //Pause underwater
        if(shouldEmit && pauseUnderwater) {
            shouldEmit = !IsUnderwater();
        }
        //Pause above water
        if(shouldEmit && pauseAboveWater) {
            shouldEmit = IsUnderwater();
        }

        return shouldEmit;
    }

    bool IsUnderwater() {
        return GetPosition().y < _fluidManager.GetFluidLevel();
    }

    public override void SetZ(int sortingLayerID, int sortingOrder) {
        base.SetZ(sortingLayerID, sortingOrder);
        _particles.SetZ(sortingLayerID, sortingOrder);
    }

    public override void Remove(RemoveReasonEnum reason) {
        StartCoroutine(RemoveCoroutine(reason));
    }

    /// <summary>
    /// Emission stops at once but the object stays alive lifeTimeAfterDeactivation seconds so
    /// existing particles finish.
    /// </summary>
    IEnumerator RemoveCoroutine(RemoveReasonEnum reason) {
        //Stop emitting
        _particles.SetEmission(false);
        _removing = true;
        //Wait for disable
        yield return new WaitForSeconds(lifeTimeAfterDeactivation);
        //Actual removing
        base.Remove(reason);
    }

    public void Emit(int amount) {
        _particles.Emit(amount);
    }
}
