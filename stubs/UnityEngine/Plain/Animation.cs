// Stand-in for the Unity engine (animation: Animator, AnimatorStateInfo, AnimatorClipInfo, RuntimeAnimatorController,
// AnimatorOverrideController, AnimationClip, Motion, StateMachineBehaviour; UnityEngine.Playables and
// UnityEngine.Animations as far as the game's graph code goes).
// Plain: nothing is animated. An Animator keeps its parameters and the state last played. With no controller asset
// here, a controller's states are its clips (by name; the first clip is the entry state). The current state's
// normalizedTime grows with (scaled or unscaled) time times speed, over the state's clip length (1 s when the state
// has no clip), so that waits on it end. A trigger that names a state (a clip) of the controller plays it. Each frame,
// after Update, the events of the current state's clip whose time the state passed are sent, once a pass, to the
// behaviours of the animator's object: the method named by the event, taking its parameter (by the parameter's
// type: float, int, string, an Object or the AnimationEvent itself) or none.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Motion : Object
    {
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationClip : Motion
    {
        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set { _events.Clear(); if (value != null) _events.AddRange(value); }
        }

        public void AddEvent(AnimationEvent evt) { _events.Add(evt); }

        /// <summary>Length in seconds. Settable here, since there are no clip assets to read it from.</summary>
        public float length { get; set; } = 1f;
        public bool isLooping { get; set; }
    }

    /// <summary>Stand-in controller: its states are its clips; the behaviours hear every state change.</summary>
    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] _clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips
        {
            get { return (AnimationClip[])_clips.Clone(); }
            set { _clips = value == null ? new AnimationClip[0] : (AnimationClip[])value.Clone(); }
        }

        /// <summary>The state machine behaviours of this controller (stand-in: set by whoever builds the controller).</summary>
        public List<StateMachineBehaviour> behaviours { get; } = new List<StateMachineBehaviour>();

        /// <summary>The parameters this controller declares (stand-in: set by whoever builds the controller).</summary>
        public List<AnimatorControllerParameter> parameters { get; } = new List<AnimatorControllerParameter>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<AnimationClip, AnimationClip> _overrides = new Dictionary<AnimationClip, AnimationClip>();
        private RuntimeAnimatorController _controller;

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; _overrides.Clear(); }
        }

        private AnimationClip[] Originals { get { return _controller == null ? new AnimationClip[0] : _controller.animationClips; } }

        public int overridesCount { get { return Originals.Length; } }

        public AnimationClip this[AnimationClip original]
        {
            get { AnimationClip clip; return _overrides.TryGetValue(original, out clip) ? clip : null; }
            set { if (value == null) _overrides.Remove(original); else _overrides[original] = value; }
        }

        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (AnimationClip original in Originals) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(original, this[original]));
        }

        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            foreach (KeyValuePair<AnimationClip, AnimationClip> pair in overrides)
            {
                if (pair.Key != null) this[pair.Key] = pair.Value;
            }
        }

        /// <summary>The controller's clips with the overrides put in their place.</summary>
        public override AnimationClip[] animationClips
        {
            get
            {
                AnimationClip[] clips = Originals;
                for (int i = 0; i < clips.Length; i++) clips[i] = this[clips[i]] ?? clips[i];
                return clips;
            }
            // Assigned clips are dropped without notice here, where Unity gives this property no
            // setter at all.
            set { }
        }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float normalized;
        internal float clipLength;
        internal float stateSpeed;
        internal bool looping;

        public int shortNameHash { get { return hash; } }
        public float normalizedTime { get { return normalized; } }
        public float length { get { return clipLength; } }
        public float speed { get { return stateSpeed; } }
        public bool loop { get { return looping; } }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip animationClip;
        public AnimationClip clip { get { return animationClip; } }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> s_Animators = new List<Animator>();
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> _ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private RuntimeAnimatorController _controller;
        private bool _hasState;
        private int _stateHash;
        private float _stateTime;
        private double _lastScaled;
        private double _lastUnscaled;
        private float _eventTime;

        public Animator() { s_Animators.Add(this); }

        /// <summary>The frame's animation pass (after Update): every playing animator sends the clip events it passed.</summary>
        internal static void UpdateAll()
        {
            s_Animators.RemoveAll(a => a.m_Destroyed);
            foreach (Animator animator in s_Animators.ToArray())
            {
                if (animator.isActiveAndEnabled) animator.SendEvents();
                // A disabled animator starts again from its entry state, unless told to keep it.
                else if (!animator.keepAnimatorControllerStateOnDisable) animator._hasState = false;
            }
        }

        private void SendEvents()
        {
            Advance();
            EnsureState();
            AnimationClip clip = Clip(_stateHash);
            if (!_hasState || clip == null || _stateTime <= _eventTime) return;
            float from = _eventTime, to = _stateTime, length = ClipLength(_stateHash);
            _eventTime = _stateTime;
            int firstPass = clip.isLooping ? Mathf.FloorToInt(Mathf.Max(from, 0f) / length) : 0;
            int lastPass = clip.isLooping ? Mathf.FloorToInt(to / length) : 0;
            for (int pass = firstPass; pass <= lastPass; pass++)
            {
                foreach (AnimationEvent evt in clip.events)
                {
                    float at = pass * length + evt.time;
                    if (at > from && at <= to) Send(evt);
                }
            }
        }

        private void Send(AnimationEvent evt)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo method = Messages.Find(behaviour.GetType(), evt.functionName);
                if (method == null) continue;
                Type type = method.GetParameters().Length == 1 ? method.GetParameters()[0].ParameterType : null;
                object arg = type == null ? null : type == typeof(float) ? evt.floatParameter : type == typeof(int) ? evt.intParameter
                    : type == typeof(string) ? evt.stringParameter : type == typeof(AnimationEvent) ? (object)evt : evt.objectReferenceParameter;
                Messages.Send(behaviour, evt.functionName, arg, type != null);
            }
        }

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; _hasState = false; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return _controller == null ? new AnimatorControllerParameter[0] : _controller.parameters.ToArray(); }
        }

        /// <summary>A fixed 32-bit FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? string.Empty)
                {
                    hash ^= c;
                    hash *= 16777619;
                }
                return (int)hash;
            }
        }

        public void SetFloat(string name, float value) { _floats[StringToHash(name)] = value; }
        /// <summary>
        /// A name that was never set gives 0 here with no message, where Unity also logs a warning
        /// that the parameter does not exist.
        /// </summary>
        public float GetFloat(string name) { float v; return _floats.TryGetValue(StringToHash(name), out v) ? v : 0f; }

        public void SetInteger(string name, int value) { _ints[StringToHash(name)] = value; }
        public int GetInteger(string name) { int v; return _ints.TryGetValue(StringToHash(name), out v) ? v : 0; }

        public void SetBool(string name, bool value) { _bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(StringToHash(name), out v) && v; }

        // A trigger is a bool that stays set; one that names a state of the controller plays that state.
        public void SetTrigger(string name)
        {
            _bools[StringToHash(name)] = true;
            if (Clip(StringToHash(name)) != null) Play(name, 0, 0f);
        }

        /// <summary>Clears every parameter back to its default.</summary>
        public void WriteDefaultValues()
        {
            _floats.Clear();
            _ints.Clear();
            _bools.Clear();
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Advance();
            bool sameState = _hasState && _stateHash == stateNameHash;
            if (!sameState && _hasState) Notify(false);
            float length = ClipLength(stateNameHash);
            if (!sameState || !float.IsNegativeInfinity(normalizedTime))
            {
                _stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * length;
                // Events at the state's start time are sent too.
                _eventTime = _stateTime - 1e-6f;
            }
            _stateHash = stateNameHash;
            _hasState = true;
            if (!sameState) Notify(true);
        }

        /// <summary>
        /// The layer index is ignored in this stub: every call reads the one state the animator
        /// keeps.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            EnsureState();
            return StateInfo();
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            EnsureState();
            AnimationClip clip = Clip(_stateHash);
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { animationClip = clip } };
        }

        private AnimatorStateInfo StateInfo()
        {
            float length = ClipLength(_stateHash);
            AnimationClip clip = Clip(_stateHash);
            return new AnimatorStateInfo
            {
                hash = _stateHash,
                normalized = _hasState ? _stateTime / length : 0f,
                clipLength = length,
                stateSpeed = speed,
                looping = clip != null && clip.isLooping
            };
        }

        private void EnsureState()
        {
            if (_hasState || _controller == null) return;
            AnimationClip[] clips = _controller.animationClips;
            if (clips.Length == 0) return;
            Play(StringToHash(clips[0].name), 0, 0f);
        }

        private void Notify(bool enter)
        {
            if (_controller == null) return;
            AnimatorStateInfo info = StateInfo();
            foreach (StateMachineBehaviour behaviour in _controller.behaviours.ToArray())
            {
                try
                {
                    if (enter) behaviour.OnStateEnter(this, info, 0);
                    else behaviour.OnStateExit(this, info, 0);
                }
                catch (Exception e)
                {
                    // As in the engine, a failing behaviour is logged and the state change goes on.
                    Debug.LogException(e, this);
                }
            }
        }

        private AnimationClip Clip(int hash)
        {
            if (_controller == null) return null;
            foreach (AnimationClip clip in _controller.animationClips)
            {
                if (clip != null && StringToHash(clip.name) == hash) return clip;
            }
            return null;
        }

        private float ClipLength(int hash)
        {
            AnimationClip clip = Clip(hash);
            return clip != null && clip.length > 0f ? clip.length : 1f;
        }

        /// <summary>Brings the state time up to now; the clock follows the update mode, and stops while disabled.</summary>
        private void Advance()
        {
            // The frame clocks, not the fixed-step one Time.time gives during FixedUpdate.
            double scaled = Time.s_Time;
            double unscaled = Time.s_UnscaledTime;
            float elapsed = (float)(updateMode == AnimatorUpdateMode.UnscaledTime ? unscaled - _lastUnscaled : scaled - _lastScaled);
            _lastScaled = scaled;
            _lastUnscaled = unscaled;
            if (_hasState && elapsed > 0f && isActiveAndEnabled) _stateTime += elapsed * speed;
        }
    }
}

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    internal class GraphData
    {
        public bool valid = true;
        public bool playing;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
    }

    internal class PlayableData
    {
        public bool valid = true;
        public double time;
        public double speed = 1;
        public AnimationClip clip;
        public AnimationClip animatedProperties;
    }

    internal class OutputData
    {
        public string name;
        public Animator target;
        public Playable source;
    }

    public struct PlayableGraph
    {
        internal GraphData data;

        public static PlayableGraph Create() { return new PlayableGraph { data = new GraphData() }; }

        public bool IsValid() { return data != null && data.valid; }
        /// <summary>
        /// Destroying the graph here leaves its playables and outputs valid, where Unity's
        /// PlayableGraph.Destroy destroys every playable and output the graph created.
        /// </summary>
        public void Destroy() { if (data != null) { data.valid = false; data.playing = false; } }
        public void Play() { data.playing = true; }
        public void Stop() { data.playing = false; }
        public bool IsPlaying() { return IsValid() && data.playing; }
        public bool IsDone() { return !IsPlaying(); }
        public DirectorUpdateMode GetTimeUpdateMode() { return data.timeUpdateMode; }
        public void SetTimeUpdateMode(DirectorUpdateMode value) { data.timeUpdateMode = value; }
    }

    public struct Playable : IEquatable<Playable>
    {
        internal PlayableData data;

        /// <summary>
        /// The graph argument is ignored here, so the playable belongs to no graph and outlives a
        /// destroyed one.
        /// </summary>
        public static Playable Create(PlayableGraph graph) { return new Playable { data = new PlayableData() }; }

        public bool IsValid() { return data != null && data.valid; }
        public void Destroy() { if (data != null) data.valid = false; }
        public void SetSpeed(double value) { data.speed = value; }
        public double GetSpeed() { return data.speed; }
        public void SetTime(double value) { data.time = value; }
        public double GetTime() { return data.time; }

        public bool Equals(Playable other) { return data == other.data; }
        public override bool Equals(object obj) { return obj is Playable && Equals((Playable)obj); }
        public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
    }

    public struct PlayableOutput
    {
        internal OutputData data;

        public void SetSourcePlayable(Playable value) { data.source = value; }
        public Playable GetSourcePlayable() { return data.source; }
    }
}

namespace UnityEngine.Animations
{
    using UnityEngine.Playables;

    public struct AnimationClipPlayable
    {
        private Playable _playable;

        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip)
        {
            Playable playable = Playable.Create(graph);
            playable.data.clip = clip;
            return new AnimationClipPlayable { _playable = playable };
        }

        public static implicit operator Playable(AnimationClipPlayable playable) { return playable._playable; }
    }

    public struct AnimationPlayableOutput
    {
        private PlayableOutput _output;

        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
        {
            return new AnimationPlayableOutput { _output = new PlayableOutput { data = new OutputData { name = name, target = target } } };
        }

        public Animator GetTarget() { return _output.data.target; }

        public static implicit operator PlayableOutput(AnimationPlayableOutput output) { return output._output; }
    }

    public static class AnimationPlayableExtensions
    {
        public static void SetAnimatedProperties(this Playable playable, AnimationClip clip) { playable.data.animatedProperties = clip; }
    }
}
