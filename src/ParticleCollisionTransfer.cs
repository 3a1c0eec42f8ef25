/*
 * When source particles enter the ground collider's trigger, they are copied into the destination
 * system (optionally with their velocity stopped) and removed from the source. The result is that
 * particles appear to land and stay on the ground as part of another system.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollisionTransfer : SafeBehaviour {

    #region Attributes

    [Tooltip("Stop particle's velocity when they collide with the ground?")]
    public bool stopVelocity = true;

    public ParticleSystem sourceParticleSystem;

    public ParticleSystem destinationParticleSystem;

    #endregion

    #region Inner Variables

    private readonly List<ParticleSystem.Particle> _particles = new List<ParticleSystem.Particle>();

    /// <summary>
    /// Guards the shared static buffer, which every instance reads and resizes.
    /// </summary>
    private static readonly object ParticleBufferLock = new object();
    /// <summary>
    /// Shared across all instances; starts at 1000 and grows so destination particles plus entering
    /// particles fit in it.
    /// </summary>
    private static ParticleSystem.Particle[] ParticleBuffer = new ParticleSystem.Particle[1000];

    #endregion

    #region Unity Methods

    protected override void Initialize() {
	    base.Initialize();

	    // The ground collider fills trigger slot 0 of the source system.
	    sourceParticleSystem.trigger.SetCollider(0, Managers.SceneComponents.GetGroundCollider());
    }

    private void OnParticleTrigger() {
        lock (ParticleBufferLock) {
            int particleCount = sourceParticleSystem.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, _particles);
            int needed = destinationParticleSystem.particleCount + particleCount;
            // For example, 990 destination particles plus 20 entering particles need 1010 slots,
            // which exceeds 1000 and forces a reallocation. The buffer never shrinks.
            if (needed > ParticleBuffer.Length) ParticleBuffer = new ParticleSystem.Particle[needed];
            // j starts at the destination's current count, so entering particles are appended
            // after the existing ones.
            int j = destinationParticleSystem.GetParticles(ParticleBuffer);

            for (int i = 0; i < particleCount; i++) {
                ParticleSystem.Particle particle = _particles[i];

                if (stopVelocity) particle.velocity = Vector2.zero;
                ParticleBuffer[j++] = particle;

                // The copy is stored in the destination before its lifetime is zeroed, so it lives
                // on there. Writing the zero-lifetime version back into the source removes it from
                // the source.
                particle.remainingLifetime = 0;
                _particles[i] = particle;
            }

            sourceParticleSystem.SetTriggerParticles(ParticleSystemTriggerEventType.Enter, _particles);
            destinationParticleSystem.SetParticles(ParticleBuffer, j);
        }
    }

    #endregion
}
