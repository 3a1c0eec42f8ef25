/*
 * Active module that teleports the entity a fixed distance with a fade effect. Activate uses the
 * input direction, or the facing direction when there is no input, and keeps the target inside the
 * scene bounds. The coroutine fades to a white overlay with afterimages and moves the entity while
 * it is in the Rewinding state. It then fades back in with a sound, clears the overlay and starts
 * the cooldown.
 */
using UnityEngine;
using System.Collections;

public class TeleportModule : ActiveModule {
    private const float TeleportDistance = 15f;

    private const float DisappearTime = 0.10f;
    private const float TeleportTime = 0.20f;
    private const float ReappearTime = 0.20f;
    private const float PostReappearAfterimageTime = 0.20f;

    private const int OverlayStrengthSteps = 5;

    public AudioClip reappearSound;

    private Bounds _sceneBounds;

    protected override void Initialize() {
        base.Initialize();

        _sceneBounds = Managers.Scene.GetSceneBounds();
    }

    protected override void Activate() {
        base.Activate();

        Form form = _entity.GetActiveForm();
        bool facingRight = _entity.IsFacingRight();
        Vector2 direction = _entity.GetInput().GetAxes();
        if (direction == Vector2.zero) {
            direction = Vector2.right.FlipIfNeeded(!facingRight);
        }
        // Normalizing makes diagonal input travel the same distance. Example: axes (1,1) become
        // about (0.71,0.71), landing 15 units away.
        direction = direction.normalized;

        Vector2 teleportTo = _entity.GetPosition() + direction * TeleportDistance;
        // Clamped after scaling, so near an edge the jump is shortened rather than cancelled.
        teleportTo = teleportTo.Cap(_sceneBounds);

        _entity.StartCoroutine(TeleportCoroutine(form, teleportTo, facingRight));
    }

    private IEnumerator TeleportCoroutine(Form form, Vector2 position, bool facingRight) {
        _playerForm.StartAfterimageGeneration();

        yield return EffectCoroutine(form, facingRight, DisappearTime, 0f, 1f);

        _playerForm.StopAfterimageGeneration();
        _entity.SetState(PhysicalStateEnum.Rewinding, true);
        _entity.SetPosition(position);

        yield return new WaitForSeconds(TeleportTime);

        _entity.SetState(PhysicalStateEnum.Rewinding, false);
        form.UpdateGroundedAnimationState();
        _playerForm.StartAfterimageGeneration();

        _audioManager.Play(reappearSound, gameObject);

        yield return EffectCoroutine(form, facingRight, ReappearTime, 1f, 0f);

        // Setting the strength to exactly 0 clears any float error left from the accumulated
        // steps.
        form.SetOverlayColor(Colors.White, 0f);
        form.RefreshSpriteRenderers();

        yield return new WaitForSeconds(PostReappearAfterimageTime);

        _playerForm.StopAfterimageGeneration();

        // The cooldown starts only after the whole effect, roughly 0.1 + 0.2 + 0.2 + 0.2 = 0.7 s
        // after activation.
        SetCooldown(cooldown);
    }

    private IEnumerator EffectCoroutine(Form form, bool facingRight, float time, float initialStrength, float finalStrength) {
        // Five even steps. Example: 0.1 s from 0 to 1 waits 0.02 s per step and adds 0.2 each
        // time. The initial strength itself is never applied.
        float timeStep = time / OverlayStrengthSteps;
        float strengthStep = (finalStrength - initialStrength) / OverlayStrengthSteps;
        float strength = initialStrength;

        for (int i = 0; i < OverlayStrengthSteps; i++) {
            yield return new WaitForSeconds(timeStep);

            strength += strengthStep;
            form.SetOverlayColor(Colors.White, strength);
        }
    }
}
