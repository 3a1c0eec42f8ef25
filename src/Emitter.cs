/*
 * Pooled particle emitter that plays when enabled and resets its sorting. On removal it stops
 * emitting and waits lifeTimeAfterDeactivation seconds before the real pool removal, so live
 * particles can finish. The shape and emission module handles are cached in Initialize and then
 * edited by the scale, bounds and rate setters.
 */
using System.Collections;
using UnityEngine;

public class Emitter : PoolObject {
    //Physics
    public float lifeTimeAfterDeactivation = 5F;

    new ParticleSystem particleSystem;
    ParticleSystemRenderer _particleSystemRenderer;
    ParticleSystem.EmissionModule emission;
    ParticleSystem.ShapeModule _shape;

    //Cache
    protected override void Initialize() {
        base.Initialize();
        particleSystem = GetComponent<ParticleSystem>();
        _particleSystemRenderer = GetComponent<ParticleSystemRenderer>();
        //Emission
        emission = particleSystem.emission;
        //Shape
        _shape = particleSystem.shape;
    }

    //Automatic
    void OnEnable() {
        particleSystem.Play();
        //Need to reset z
        SetZ(_particleSystemRenderer, 0);
    }

    //Logic
    public void SetScale(Vector3 scale) {
        _shape.scale = scale;
    }

    public override void SetZ(int sortingLayerId, int sortingOrder) {
        base.SetZ(sortingLayerId, sortingOrder);
        _particleSystemRenderer.SetZ(sortingLayerId, sortingOrder);
    }

    public override void Remove(RemoveReasonEnum reason) {
        StartCoroutine(DisableCoroutine(reason));
    }

    IEnumerator DisableCoroutine(RemoveReasonEnum reason) {
        particleSystem.Stop();
        yield return new WaitForSeconds(lifeTimeAfterDeactivation);
        base.Remove(reason);
    }

    public void SetEmissionRate(float rate) {
        // Forces initialization so the cached emission module exists even if this runs before
        // Initialize.
        EnsureInitialized();
        emission.rateOverTimeMultiplier = rate;
    }

    public void SetBounds(Bounds bounds) {
        _shape.scale = bounds.size;
        var position = _shape.position;
        var center = bounds.center;
        // Only x and y come from the bounds center; the shape's existing z offset is kept.
        center.z = position.z;
        _shape.position = center;
    }
}
