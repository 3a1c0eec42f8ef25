/*
 * Audio-visual effect that forwards sorting and material to two particle wrappers, a running one
 * and a stopped one. Only the running wrapper supplies the reference renderer and receives bursts.
 */
using UnityEngine;

public class DebrisExplosion : AudioVisualEffect {
    public ParticleSystemWrapper particleWrapper;
    public ParticleSystemWrapper stoppedParticleWrapper;

    public override void SetZ(Renderer reference, int zOffset) {
        // The offset is applied on top of the reference renderer's order, so both wrappers draw
        // zOffset orders above it on its layer.
        particleWrapper.SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
        stoppedParticleWrapper.SetZ(reference.sortingLayerID, reference.sortingOrder + zOffset);
    }

    public override void SetZ(int sortingLayerID, int sortingOrder) {
        particleWrapper.SetZ(sortingLayerID, sortingOrder);
        stoppedParticleWrapper.SetZ(sortingLayerID, sortingOrder);
    }

    public override Renderer GetReferenceRenderer() {
        EnsureInitialized();
        return particleWrapper.GetReferenceRenderer();
    }

    public override void SetMaterial(Material material) {
        particleWrapper.SetMaterial(material);
        stoppedParticleWrapper.SetMaterial(material);
    }

    /// <summary>
    /// The count is emitted as a single burst on the running wrapper only.
    /// </summary>
    public void SetParticleCount(int count) {
        particleWrapper.Burst(count);
    }
}
