/*
 * Attaches an effect to a parent, outlines it in the warning color and stretches its animation to
 * fit a given duration. It hides its renderer whenever vision is obstructed at its center. If
 * obstruction is active when it is enabled, it rechecks visibility every 0.2 seconds; otherwise
 * visibility is set once, by Spawn.
 */
using UnityEngine;

public class ChargeEffect : Child {
    const float VisibilityRecheckInterval = 0.2f;

    PreferencesManager _preferencesManager;
    HazardManager _hazardManager;

    float _animationDuration;
    Animator _animator;

    //Cache
    protected override void Initialize() {
        _preferencesManager = Managers.Preferences;
        _hazardManager = Managers.Hazard;
        base.Initialize();
        _animator = GetComponent<Animator>();
    }

    //Logic
    public void Spawn(SafeBehaviour parent, float duration) {
        SetParent(parent, MoveParams.Default);
        // The animator speed set below is the clip length divided by this duration, so a 1 s clip
        // with a 0.5 s duration plays at speed 2 and ends in time.
        _animationDuration = duration;

        //Animator
        _animator.speed = _animator.GetCurrentAnimatorClipInfo(0)[0].clip.length / _animationDuration;

        //Color
        GetMaterial().SetOutline(_preferencesManager.GetWarningColor(), 1);

        UpdateVisibility();
    }

    void OnEnable() {
        // Polling starts only if obstruction is active at the moment of enabling, and the loop
        // then runs until the object is disabled.
        if(_hazardManager.IsVisionObstructed()) {
            StartCoroutine(CheckVisibilityCoroutine());
        }
    }

    System.Collections.IEnumerator CheckVisibilityCoroutine() {
        WaitForSeconds wait = new WaitForSeconds(VisibilityRecheckInterval);
        while(true) {
            UpdateVisibility();
            yield return wait;
        }
    }

    void UpdateVisibility() {
        // EnsureInitialized runs first so the base renderer is available whether this is reached
        // from Spawn or from the coroutine.
        EnsureInitialized();
        _renderer.enabled = !_hazardManager.IsVisionObstructed(GetCenter());
    }
}
