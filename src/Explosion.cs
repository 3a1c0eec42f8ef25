/*
 * Damaging explosion hitbox. On Init it enables its collider for 0.1 s when damage is set, or
 * disables it otherwise, and triggers screen shake and haptics at its position. Intensity comes
 * from screenShake, can be scaled by damage, and is doubled for a death explosion. Popping clears
 * the death flag and resets sorting.
 */
using UnityEngine;
using System.Collections;

public class Explosion : DeployedHitbox {
    const float DeathExplosionHapticsFactor = 2f;

    //Logic
    [TooltipAttribute("Time interval between the explosion appearing onscreen and the exploding actor being removed.")]
    public float postExplosionDelay = 0.04F;

    [TooltipAttribute("Amount of screen shake caused by this explosion.")]
    public float screenShake;
    [TooltipAttribute("If true, the above is scaled by the actual damage the explosion causes.")]
    public bool damageDependentScreenShake;

    //Cache
    CameraManager _cameraManager;
    HapticsManager _hapticsManager;

    protected Collider2D _collider;

    bool _fromDeath;

    protected override void Initialize() {
        base.Initialize();
        _cameraManager = Managers.Camera;
        _hapticsManager = Managers.Haptics;
        _collider = GetComponent<Collider2D>();
    }

    //Automatic
    public override void OnPop(bool isNew) {
        base.OnPop(isNew);

        _fromDeath = false;

        ResetSorting();
    }

    //Logic
    public void SetFromDeath(bool fromDeath = true) {
        _fromDeath = fromDeath;
    }

    public override void Init(Vector2 position) {
        base.Init(position);

        // An explosion without damage never becomes an active hitbox, but it can still shake the
        // screen.
        if (_baseDamage != null) {  
            StartCoroutine(ExplosionCoroutine());
        //Disable if no damage
        } else {
            _collider.enabled = false;
        }

        float intensity = GetHapticsIntensity();
        if (intensity > 0) {
            _cameraManager.ScreenShake(intensity, GetPosition());
            _hapticsManager.OnExplosion(intensity, GetPosition());
        }
    }

    float GetHapticsIntensity() {
        var intensity = screenShake;

        if(intensity > 0 && damageDependentScreenShake) {
            if (_baseDamage == null) {
                intensity = 0;
            } else {
                // Example: screenShake 2 with damage-dependent shake, structureDamage 50 and
                // defaultDamage 30 gives 2 × 50 × 0.01 = 1, which a death explosion raises to 2.
                float damage = Mathf.Max(_baseDamage.defaultDamage, _baseDamage.structureDamage);
                intensity *= damage * 0.01f;
            }
        }

        if(_fromDeath) {
            intensity *= DeathExplosionHapticsFactor;
        }

        return intensity;
    }

    IEnumerator ExplosionCoroutine() {
        _collider.enabled = true;
        // The collider stays on for 0.1 s, so only colliders entering during that window are hit.
        yield return new WaitForSeconds(0.1F);
        _collider.enabled = false;
    }

    public void SetBackground() {
        // Only the sorting layer name changes; the sorting order is left as it is.
        if (_renderer != null) _renderer.sortingLayerName = Managers.Layer.backgroundExplosionSortingLayer;
    }
}
