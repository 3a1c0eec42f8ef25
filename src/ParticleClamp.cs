/*
 * Each frame it copies the live particles into a buffer, passes the x and/or y of each position
 * through the Clamp extension, and writes them back.
 */
using UnityEngine;

public class ParticleClamp : SafeBehaviour {

	#region Attributes

	public bool clampX = true;

	public bool clampY = true;

	#endregion

	#region Particle System Variables

	private ParticleSystem _particleSystem;
	private ParticleSystem.Particle[] _particleBuffer;

	#endregion

	#region Unity Methods

	protected override void Initialize() {
		base.Initialize();

		_particleSystem = GetComponent<ParticleSystem>();
		// The buffer is sized once from maxParticles, so GetParticles can return at most that many
		// particles.
		_particleBuffer = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
	}

	private void Update() {
		Vector3 position;
		// GetParticles returns the live count, and only that many entries are written back, so
		// stale entries beyond it are ignored.
		int newAmount = _particleSystem.GetParticles(_particleBuffer);
		for (int i = 0; i < newAmount; i++) {
			position = _particleBuffer[i].position;
			if (clampX) position.x = position.x.Clamp();
			if (clampY) position.y = position.y.Clamp();
			_particleBuffer[i].position = position;
		}

		_particleSystem.SetParticles(_particleBuffer, newAmount);
	}
    #endregion
}
