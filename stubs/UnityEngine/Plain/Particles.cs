// Stand-in for the Unity engine (particles: ParticleSystem with its modules, Particle, MinMaxCurve, Burst,
// ParticleSystemRenderer and the particle enums).
// Plain: modules are views onto values the system holds. Play/Stop/Emit/Clear keep a list of particles: Play emits
// the bursts' counts, Emit adds particles at the shape's position, and particles age with scaled time and are gone
// once their lifetime runs out. Nothing moves them and nothing is drawn; trigger lists are only what was set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, ConeVolume = 7, Circle = 10, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18, Sprite = 19, SpriteRenderer = 20 }
    public enum ParticleSystemTriggerEventType { Inside, Outside, Enter, Exit }

    public class ParticleSystemRenderer : Renderer
    {
        // Like the engine, a new particle renderer draws with the default particle material and its texture.
        private static Material s_Default;

        public ParticleSystemRenderer()
        {
            if (s_Default == null)
            {
                s_Default = new Material(new Shader("Particles/Standard Unlit")) { name = "Default-ParticleSystem" };
                s_Default.SetTexture("_MainTex", new Texture2D(1, 1) { name = "Default-Particle" });
            }
            sharedMaterial = s_Default;
        }
        public Vector3 pivot { get; set; }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct Burst
        {
            public float time;
            public MinMaxCurve count;

            public Burst(float time, MinMaxCurve count)
            {
                this.time = time;
                this.count = count;
            }
        }

        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system._duration; } set { system._duration = value; } }
            public bool loop { get { return system._loop; } set { system._loop = value; } }
            public bool prewarm { get { return system._prewarm; } set { system._prewarm = value; } }
            public int maxParticles { get { return system._maxParticles; } set { system._maxParticles = Math.Max(0, value); } }
            public MinMaxCurve startLifetime { get { return system._startLifetime; } set { system._startLifetime = value; } }
            public MinMaxCurve startSize { get { return system._startSize; } set { system._startSize = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTimeMultiplier { get { return system._rateOverTime.constant; } set { system._rateOverTime.constant = value; } }

            public int GetBursts(Burst[] bursts)
            {
                int count = Math.Min(bursts.Length, system._bursts.Count);
                system._bursts.CopyTo(0, bursts, 0, count);
                return count;
            }

            public void SetBursts(Burst[] bursts) { SetBursts(bursts, bursts.Length); }

            public void SetBursts(Burst[] bursts, int size)
            {
                system._bursts.Clear();
                for (int i = 0; i < size; i++) system._bursts.Add(bursts[i]);
            }

            public Burst GetBurst(int index) { return system._bursts[index]; }
            public void SetBurst(int index, Burst burst) { system._bursts[index] = burst; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public ParticleSystemShapeType shapeType { get { return system._shapeType; } set { system._shapeType = value; } }
            public Vector3 position { get { return system._shapePosition; } set { system._shapePosition = value; } }
            public Vector3 rotation { get { return system._shapeRotation; } set { system._shapeRotation = value; } }
            public Vector3 scale { get { return system._shapeScale; } set { system._shapeScale = value; } }
            public SpriteRenderer spriteRenderer { get { return system._shapeSpriteRenderer; } set { system._shapeSpriteRenderer = value; } }
        }

        public struct CollisionModule
        {
            internal ParticleSystem system;

            public void SetPlane(int index, Transform transform)
            {
                while (system._planes.Count <= index) system._planes.Add(null);
                system._planes[index] = transform;
            }
        }

        public struct TriggerModule
        {
            internal ParticleSystem system;

            public void SetCollider(int index, Component collider)
            {
                while (system._triggerColliders.Count <= index) system._triggerColliders.Add(null);
                system._triggerColliders[index] = collider;
            }
        }

        public struct TextureSheetAnimationModule
        {
            internal ParticleSystem system;
            public int numTilesX { get { return system._numTilesX; } set { system._numTilesX = value; } }
            public int numTilesY { get { return system._numTilesY; } set { system._numTilesY = value; } }
        }

        // Main module
        private float _duration = 5f;
        private bool _loop = true;
        private bool _prewarm;
        private int _maxParticles = 1000;
        private MinMaxCurve _startLifetime = 5f;
        private MinMaxCurve _startSize = 1f;
        // Emission
        private MinMaxCurve _rateOverTime = 10f;
        private readonly List<Burst> _bursts = new List<Burst>();
        // Shape
        private ParticleSystemShapeType _shapeType = ParticleSystemShapeType.Cone;
        private Vector3 _shapePosition;
        private Vector3 _shapeRotation;
        private Vector3 _shapeScale = Vector3.one;
        private SpriteRenderer _shapeSpriteRenderer;
        // Collision and trigger
        private readonly List<Transform> _planes = new List<Transform>();
        private readonly List<Component> _triggerColliders = new List<Component>();
        // Texture sheet
        private int _numTilesX = 1;
        private int _numTilesY = 1;

        // State
        private readonly List<Particle> _particles = new List<Particle>();
        private readonly Dictionary<ParticleSystemTriggerEventType, List<Particle>> _triggerParticles = new Dictionary<ParticleSystemTriggerEventType, List<Particle>>();
        private bool _playing;
        private float _time;
        private double _lastUpdate;

        public MainModule main { get { return new MainModule { system = this }; } }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public ShapeModule shape { get { return new ShapeModule { system = this }; } }
        public CollisionModule collision { get { return new CollisionModule { system = this }; } }
        public TriggerModule trigger { get { return new TriggerModule { system = this }; } }
        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule { system = this }; } }

        public bool isPlaying { get { Advance(); return _playing; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren)) system.PlaySelf();
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.Advance();
                system._playing = false;
                system._time = 0f;
            }
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren)) system._particles.Clear();
        }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.Advance();
                if (system._playing || system._particles.Count > 0) return true;
            }
            return false;
        }

        public void Emit(int count)
        {
            Advance();
            for (int i = 0; i < count && _particles.Count < _maxParticles; i++)
            {
                _particles.Add(new Particle { position = _shapePosition, remainingLifetime = _startLifetime.constant });
            }
        }

        public int particleCount
        {
            get
            {
                Advance();
                return _particles.Count;
            }
        }

        public int GetParticles(Particle[] particles)
        {
            Advance();
            int count = Math.Min(particles.Length, _particles.Count);
            _particles.CopyTo(0, particles, 0, count);
            return count;
        }

        /// <summary>The system's particles become the first size ones given; those with no lifetime left are dropped.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            _particles.Clear();
            for (int i = 0; i < size && i < particles.Length && _particles.Count < _maxParticles; i++)
            {
                if (particles[i].remainingLifetime > 0f) _particles.Add(particles[i]);
            }
        }

        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            List<Particle> held;
            if (_triggerParticles.TryGetValue(type, out held)) particles.AddRange(held);
            return particles.Count;
        }

        public void SetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            _triggerParticles[type] = new List<Particle>(particles);
        }

        private void PlaySelf()
        {
            Advance();
            if (_playing) return;
            _playing = true;
            _time = 0f;
            foreach (Burst burst in _bursts) Emit((int)burst.count.constant);
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren) return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        /// <summary>Ages the particles by the scaled time passed since the last look; a non-looping system stops after its duration.</summary>
        private void Advance()
        {
            // The frame's scaled clock, not the fixed-step one Time.time gives during FixedUpdate.
            double now = Time.s_Time;
            float elapsed = (float)(now - _lastUpdate);
            _lastUpdate = now;
            if (elapsed <= 0f) return;
            if (_playing)
            {
                _time += elapsed;
                if (_time >= _duration)
                {
                    if (_loop) _time %= _duration;
                    else _playing = false;
                }
            }
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                Particle particle = _particles[i];
                particle.remainingLifetime -= elapsed;
                if (particle.remainingLifetime <= 0f) _particles.RemoveAt(i);
                else _particles[i] = particle;
            }
        }
    }
}
