// Stand-in for the Unity engine (audio: AudioClip, AudioSource, AudioListener).
// Plain: no sound is made. A clip knows its length; a source "plays" for the clip's length (in unscaled time, scaled
// by |pitch|, held while paused or while the listener is paused) and then stops, or wraps when looping.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float[] _data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip._data = new float[lengthSamples * channels];
            return clip;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start >= _data.Length) return false;
            Array.Copy(data, 0, _data, start, Math.Min(data.Length, _data.Length - start));
            return true;
        }
    }

    public static class AudioListener
    {
        private static bool _pause;

        public static float volume { get; set; } = 1f;

        public static bool pause
        {
            get { return _pause; }
            set
            {
                // Bring every source's play position up to now before the listener's pause changes.
                foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) source.Advance();
                _pause = value;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private bool _playing;
        private bool _paused;
        private float _position;
        private double _lastUpdate;

        public AudioClip clip
        {
            get { return _clip; }
            set { Advance(); _clip = value; }
        }

        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float panStereo { get; set; }
        public bool ignoreListenerPause { get; set; }

        public float pitch
        {
            get { return _pitch; }
            set { Advance(); _pitch = value; }
        }
        private float _pitch = 1f;

        public float time
        {
            get { Advance(); return _position; }
            set { Advance(); _position = Math.Max(0f, value); }
        }

        public bool isPlaying
        {
            get { Advance(); return _playing && !_paused; }
        }

        public void Play()
        {
            Advance();
            _playing = _clip != null;
            _paused = false;
            if (_clip != null && _position >= _clip.length) _position = 0f;
        }

        public void Stop()
        {
            Advance();
            _playing = false;
            _paused = false;
            _position = 0f;
        }

        public void Pause()
        {
            Advance();
            _paused = true;
        }

        /// <summary>Moves the play position on by the unscaled time passed since the last look.</summary>
        internal void Advance()
        {
            // The frame clock (Time.unscaledTime reads the same; it only goes back when the loop is reset).
            double now = Time.s_UnscaledTime;
            float elapsed = (float)(now - _lastUpdate);
            _lastUpdate = now;
            if (!_playing || _paused || _clip == null || elapsed <= 0f) return;
            if (AudioListener.pause && !ignoreListenerPause) return;
            _position += elapsed * Math.Abs(_pitch);
            float length = _clip.length;
            if (_position < length) return;
            if (loop && length > 0f)
            {
                _position %= length;
            }
            else
            {
                _playing = false;
                _position = 0f;
            }
        }
    }
}
