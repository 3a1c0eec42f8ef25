/*
 * Snow spawnable that lifts its limit transform to the higher of ground and fluid level, each plus
 * its clearance. It then registers with the parent IceStormHazard. Every interval it rewrites the
 * velocities of each child particle system. Particles inside the wind stream band ease toward
 * streamSpeed, those in the band just below it ease back toward normalSpeed, and all others get a
 * random nudge clamped to the speed range. One shared buffer serves all systems.
 */
using System.Collections;
using UnityEngine;

public class FallingSnow : Spawnable {
    //Limit
    [HeaderAttribute("Limit")]
    public float groundClearance;
    public float fluidClearance;
    [TooltipAttribute("Snow flakes are destroyed at the height of this object.")]
    public Transform limit;

    //Behaviour
    [HeaderAttribute("Normal Behaviour")]
    [TooltipAttribute("Width of the particle emitter.")]
	public float width = 1F;
    [TooltipAttribute("Process particles every this often.")]
    public float interval = 0.1F;
    public Vector2 normalSpeed;
    public Vector2 randomAcceleration;
    public Vector2 minSpeed;
    public Vector2 maxSpeed;

	public float accelerateFactor = 2f;
	public float brakeFactor = 4f;

    //Wind stream
    [HeaderAttribute("Wind Stream")]
    public float streamY;
    public float streamHeight;
    public Vector2 streamSpeed;

    ParticleSystem[] _particleSystems;
    ParticleSystem.Particle[] _particleBuffer;
    Bounds _bounds;

    //Cache
    protected override void InitializeBounds() {
        // The bounds are width wide and one unit tall; their center is moved to the current
        // position each time GetBounds is called.
        _bounds = new Bounds(Vector3.zero, new Vector3(width, 1, 1));
    }

    protected override void Initialize() {
        base.Initialize();
        _particleSystems = GetComponentsInChildren<ParticleSystem>();
        //Set bounds
        foreach (ParticleSystem particleSystem in _particleSystems) {
            var shapeModule = particleSystem.shape;
            // Each emitter shape is scaled to the bounds size, so emission spans the configured
            // width.
            shapeModule.scale = _bounds.size;
        }
        //Create buffer
        int maxParticles = 0;
		for(int i = 0; i < _particleSystems.Length; i++) {
            maxParticles = Mathf.Max(maxParticles, _particleSystems[i].main.maxParticles);   
        }
        // The buffer is reused for every system. Sizing it to the largest maxParticles lets
        // GetParticles fetch every particle of any one system.
        _particleBuffer = new ParticleSystem.Particle[maxParticles];
    }

    //Automatic
	protected void Start() {
        //Set limit at intersection between ground level and fluid level
        float groundLevel = Managers.SceneComponents.GetGroundLevel(false, false) + groundClearance;
        float fluidLevel = Managers.Fluid.GetFluidLevel() + fluidClearance;
        var levelPosition = limit.position;
        // Example: ground level 2 plus clearance 0.5, and fluid level 3 plus clearance 0, give a
        // limit height of 3.
        levelPosition.y = Mathf.Max(groundLevel, fluidLevel);
        limit.position = levelPosition;
        //Start particle systems
        GetComponentInParent<IceStormHazard>().Register(this);
        StartCoroutine(ProcessParticlesCoroutine());
    }

    public override Bounds GetBounds() {
        _bounds.center = GetPosition();
        return _bounds;
    }

    IEnumerator ProcessParticlesCoroutine() {
        WaitForSeconds wait = new WaitForSeconds(interval);
        while(true) {
            foreach (ParticleSystem particleSystem in _particleSystems) {
                ProcessSystem(particleSystem);
            }
            yield return wait;
        }
    }

    //Logic
    void ProcessSystem(ParticleSystem particleSystem) {
		int numParticles = particleSystem.GetParticles(_particleBuffer);
        // The stream limits are shifted by the system's y so they can be compared with particle
        // positions measured from the system.
        float streamRelY = streamY - particleSystem.GetPosition().y;
        float limitStreamTop = streamRelY + streamHeight / 2;
        float limitStreamBottom = streamRelY - streamHeight / 2;
        // The easing band below the stream is as tall as the stream. Example: streamY 5, height 2
        // and a system at y 0 give a stream from 4 to 6 and an easing band from 2 to 4.
        float limitNormalBottom = limitStreamBottom - streamHeight;
		for(int i = 0; i < numParticles; i++) {
            var particle = _particleBuffer[i];
            Vector2 speed;
            if(particle.position.y.Between(limitStreamBottom, limitStreamTop)) {
                speed = _particleBuffer[i].velocity;
                // Weighted average toward streamSpeed. With accelerateFactor 2 and interval 0.1
                // the weight is 0.2, so speed 0 and streamSpeed 6 give (0 + 1.2) / 1.2 = 1.
                speed = (speed + streamSpeed * accelerateFactor * interval) / (1 + accelerateFactor * interval);
                _particleBuffer[i].velocity = speed;
            } else if(particle.position.y.Between(limitNormalBottom, limitStreamBottom)) {
                speed = _particleBuffer[i].velocity;
                speed = (speed + normalSpeed * brakeFactor * interval) / (1 + brakeFactor * interval);
                _particleBuffer[i].velocity = speed;
            } else {
                // Outside both bands, a random vector between -randomAcceleration × interval and
                // +randomAcceleration × interval is added. The result is then capped between
                // minSpeed and maxSpeed.
                speed = (Vector2)_particleBuffer[i].velocity + RandomUtils.RandomVector(-randomAcceleration * interval, randomAcceleration * interval);
                speed = speed.Cap(minSpeed, maxSpeed);
                _particleBuffer[i].velocity = speed;
            }
		}
		// Only the first numParticles entries are written back, so stale entries left by a larger
		// system are ignored.
		particleSystem.SetParticles(_particleBuffer, numParticles);
    }
}
