/*
 * Adds a looping move sound to a moving AI form and a facing lock to its flip decision. On every
 * physics update the wanted sound state is computed, and Play or Stop is called only when it
 * differs from _isMoveSoundPlaying. With dopplerEffect on, the pitch follows horizontal velocity
 * relative to the camera centre. Remove stops the sound before the base removal.
 */
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public class MovingAIForm : AIForm {
    public AudioClip moveSound;
    public bool playWhenStopped;
    public bool dopplerEffect;

    [Tooltip("Prevent this enemy from ever changing facing direction?")]
    public bool lockFacing;

    /// <summary>
    /// This is the x distance from the camera centre at which the pitch shift reaches full
    /// strength.
    /// </summary>
    private const float PitchChangeXInterval = 5;
    private const float SpeedToPitchFactor = 0.002f;

    private bool _isMoveSoundPlaying;

    protected override void PhysicsUpdate() {
        base.PhysicsUpdate();

        if (moveSound != null) {
            UpdateMoveSound();
        }
    }

    private void UpdateMoveSound() {
        bool playMoveSound = ShouldPlayMoveSound();

        // Comparing with the flag means Play and Stop run only on a change, not on every physics
        // step.
        if (playMoveSound != _isMoveSoundPlaying) {
            _isMoveSoundPlaying = playMoveSound;
            if (playMoveSound) {
                // The churning of flesh sound sounds too echoey on the arena
                _audioManager.Play(moveSound, gameObject, loop: true);
            } else {
                _audioManager.Stop(moveSound, gameObject);
            }
        }

        if (playMoveSound && dopplerEffect) {
            Bounds cameraBounds = _cameraManager.GetCameraBounds();
            UpdateSoundPitch(cameraBounds);
        }
    }

    private bool ShouldPlayMoveSound() {
        bool playMoveSound;

        // Flipping always plays the sound, even when the form cannot move.
        if (IsState(PhysicalStateEnum.Flipping)) {
            playMoveSound = true;
        } else {
            playMoveSound = CanMove();
            if (!playWhenStopped) {
                playMoveSound = playMoveSound && IsMoving();
            }
        }

        return playMoveSound;
    }

    public void UpdateSoundPitch(Bounds cameraBounds) {
        // Example: camera centre 3 units right of the form gives 3/5 = 0.6, and an x velocity of
        // 10 makes 6, so pitch = 1 + 6 * 0.002 = 1.012; beyond 5 units the factor caps at ±1.
        float distanceToCenter = 
            (cameraBounds.center.x - transform.position.x) / PitchChangeXInterval;
        distanceToCenter = distanceToCenter.Cap(-1, 1); // Maximum/minimum pitch shift at certain distance from the origin
        float finalSpeed = GetVelocity().x * distanceToCenter;

        float pitch = 1 + finalSpeed * SpeedToPitchFactor;
        _audioManager.SetPitch(moveSound, gameObject, pitch);
    }

    public override void Remove(RemoveReasonEnum reason) {
        if (moveSound != null) {
            _audioManager.Stop(moveSound, gameObject);
        }
        base.Remove(reason);
    }

    protected override bool ShouldFlip(bool facingRight, bool immediate) {
        bool actorShouldFlip = base.ShouldFlip(facingRight, immediate);

        actorShouldFlip = actorShouldFlip && !lockFacing; // Normal units shouldn't flip if facing "locked"

        // Non-immediate flips also require being able to move; immediate flips skip that check.
        if (!immediate) {
            actorShouldFlip = actorShouldFlip && CanMove();
        }

        return actorShouldFlip;
    }

    protected override void OnDisable() {
        base.OnDisable();
 
        // Without this reset a re-enabled form would treat the sound as already playing and never
        // start it.
        _isMoveSoundPlaying = false;
    }
}
