/*
 * Picks one thruster state per frame and applies it to all child thrusters, using the owning form
 * and entity and the timestamps stored by the jump and hover calls. It also plays a looping sound
 * for the hover states. Jump, SuperJump, Hover and WaterHover only record Time.time, and Update
 * turns a recent record into a state, so callers must repeat them to keep a state alive. Each
 * state change stops the old sound before switching.
 */
using UnityEngine;

public class JumpThrusterArray : SafeBehaviour {
    /// <summary>
    /// A recorded call keeps its state for this many seconds; hover calls must be repeated at least
    /// every 0.1 s to keep hovering.
    /// </summary>
    const float SuperJumpThrusterTime = 0.5f;
    const float JumpThrusterTime = 0.3f;
    const float HoverThrusterTime = 0.1f;

    AudioManager _audioManager;

    Form _form;
    ActorEntity _entity;

    JumpThruster[] _thrusters;

    ThrusterStateEnum _thrusterState;
   
    float _lastSuperJumpTime;
    float _lastJumpTime;
    float _lastHoverTime;
    float _lastWaterHoverTime;

    //Cache
    protected override void Initialize() {
        base.Initialize();
        _audioManager = Managers.Audio;

        _thrusters = GetComponentsInChildren<JumpThruster>();
        _form = GetComponentInParent<Form>();
        _entity = _form.GetEntity();

        // Applies Off to every thruster at start, so _thrusterState matches what the thrusters
        // show.
        SetThrusterState(ThrusterStateEnum.Off);
    }

    //Automatic
    void Update() {
        var state = CalculateThrusterState();
        // The state is applied only on change, so the sound is not restarted every frame.
        if(state != _thrusterState) {
            SetThrusterState(state);
        }
    }

    void OnDisable() {
        CutThrusters();
    }

    void OnEnable() {
        // Reapplies the stored state after re-enabling; since OnDisable cut the thrusters, this is
        // Off unless the state changed while disabled.
        SetThrusterState(_thrusterState);
    }

    //Logic
    public void SetThrusterRotation(float rotation) {
        for(int i = 0; i < _thrusters.Length; i++) {
            _thrusters[i].SetRotation(rotation);
        }
    }

    public void CutThrusters() {
        // Zeroing the timestamps clears all timed states, so after this only grounding or dash
        // decide the state.
        _lastHoverTime = 0;
        _lastWaterHoverTime = 0;
        _lastJumpTime = 0;
        _lastSuperJumpTime = 0;
        SetThrusterState(ThrusterStateEnum.Off);
        StopSound();
    }

    public void SuperJump() {
        _lastSuperJumpTime = Time.time;
    }

    public void Jump() {
        _lastJumpTime = Time.time;
    }

    public void Hover() {
        _lastHoverTime = Time.time;
    }

    public void WaterHover() {
        _lastWaterHoverTime = Time.time;
    }

    /// <summary>
    /// Only the jump timestamps are cleared; hover timestamps keep working.
    /// </summary>
    public void CutJump() {
        _lastJumpTime = 0;
        _lastSuperJumpTime = 0;
    }

    void SetThrusterState(ThrusterStateEnum newState) {
        // The old sound must be stopped before the field changes, because StopSound looks the clip
        // up from _thrusterState.
        StopSound();
        _thrusterState = newState;
        PlaySound();
        foreach (JumpThruster thruster in _thrusters) {
            thruster.SetState(newState);
        }
    }

    public ThrusterStateEnum GetThrusterState() {
        return _thrusterState;
    }

    void PlaySound() {
        var sound = GetSound(_thrusterState);
        if (sound != null) {
            _audioManager.Play(sound, gameObject, true, false, 1F, true);
        }
    }

    void StopSound() {
        var sound = GetSound(_thrusterState);
        if (sound != null) {
            _audioManager.Stop(sound, gameObject);
        }
    }

    /// <summary>
    /// Only Hover and WaterHover have sounds; other states return null, so PlaySound and StopSound
    /// do nothing for them.
    /// </summary>
    AudioClip GetSound(ThrusterStateEnum thrusterState) {
        AudioClip sound = null;
        switch (thrusterState) {
            case ThrusterStateEnum.WaterHover:
                sound = _audioManager.waterHoverSound;
                break;
            case ThrusterStateEnum.Hover:
                sound = _audioManager.hoverSound;
                break;
        }
        return sound;
    }

    /// <summary>
    /// Checks run in priority order: grounded, dash, super jump, jump, water hover, hover. Example:
    /// a jump at t = 10 gives Jump until t = 10.3 unless a dash or super jump applies, and a super
    /// jump at t = 10 lasts until 10.5.
    /// </summary>
    ThrusterStateEnum CalculateThrusterState() {
        ThrusterStateEnum state;
        if (_form.IsGrounded()) {
            state = ThrusterStateEnum.Off;
        } else if (_entity.IsState(PhysicalStateEnum.Dash)) {
            state = ThrusterStateEnum.Dash;
        } else if(_lastSuperJumpTime > Time.time - SuperJumpThrusterTime) {
            state = ThrusterStateEnum.SuperJump;
        } else if (_lastJumpTime > Time.time - JumpThrusterTime) {
            state = ThrusterStateEnum.Jump;
        } else if(_lastWaterHoverTime > Time.time - HoverThrusterTime) {
            state = ThrusterStateEnum.WaterHover;
        } else if(_lastHoverTime > Time.time - HoverThrusterTime) {
            state = ThrusterStateEnum.Hover;
        } else {
            state = ThrusterStateEnum.Off;
        }
        return state;
    }
}
