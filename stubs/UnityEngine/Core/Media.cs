// Stand-in for the Unity engine: audio, particles and legacy animation keep their state and timers (no sound, nothing drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
    }

    /// <summary>Plays until Stop, or for the clip's length when it has one (no looping).</summary>
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public bool ignoreListenerVolume { get; set; }
        float Length => clip == null || clip.length <= 0 ? 0 : clip.length / Math.Max(0.01f, Math.Abs(pitch));
        public bool isPlaying => playing && (loop || Length <= 0 || Time.realT - startedAt < Length);
        public float time
        {
            get => isPlaying ? (float)(Time.realT - startedAt) % Math.Max(Length, float.Epsilon) : 0;
            set => startedAt = Time.realT - value;
        }
        public void Play() { playing = true; startedAt = Time.realT; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() => playing = false;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        internal MinMaxGradient m_StartColor = Color.white, m_ColorOverLifetime = Color.white, m_TrailColor = Color.white;
        internal MinMaxCurve m_StartSize = 1;
        internal bool m_PlayOnAwake = true;

        public bool isPlaying => playing;
        public bool isEmitting => playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) ForChildren(p => p.playing = true); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) ForChildren(p => p.playing = false); }
        public void Clear() { }
        public void Emit(int count) { }
        /// <summary>
        /// Leaves the play state as it was, unlike Unity, which fast-forwards the system by t
        /// seconds and then pauses it.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
        void ForChildren(Action<ParticleSystem> a) { foreach (var p in m_GO.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p); }
        internal override void EngineEnable() { if (m_PlayOnAwake) playing = true; }
        internal override void EngineDisable() => playing = false;

        public MainModule main => new MainModule { ps = this };
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { ps = this };
        public TrailModule trails => new TrailModule { ps = this };

        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient startColor { get => ps.m_StartColor; set => ps.m_StartColor = value; }
            public MinMaxCurve startSize { get => ps.m_StartSize; set => ps.m_StartSize = value; }
        }
        public struct EmissionModule
        {
        }
        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient color { get => ps.m_ColorOverLifetime; set => ps.m_ColorOverLifetime = value; }
        }
        public struct TrailModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient colorOverLifetime { get => ps.m_TrailColor; set => ps.m_TrailColor = value; }
        }
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public Gradient gradient { get; set; }
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) => (object)exists != null;
        public static bool operator ==(TrackedReference x, TrackedReference y) => ReferenceEquals(x, y);
        public static bool operator !=(TrackedReference x, TrackedReference y) => !ReferenceEquals(x, y);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    /// <summary>A clip's play state; time runs from Play with Time.time and speed.</summary>
    public sealed class AnimationState : TrackedReference
    {
        readonly Animation anim;
        bool playing;
        double t0, at;
        float speedValue = 1;
        internal AnimationState(Animation anim, AnimationClip clip, string name) { this.anim = anim; this.clip = clip; this.name = name; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public int layer { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0;
        public float speed { get { return speedValue; } set { double now = time; speedValue = value; t0 = now; at = Time.t; } }
        public float time
        {
            get
            {
                double t = playing ? t0 + (Time.t - at) * speedValue : t0;
                return Mode == WrapMode.Loop || Mode == WrapMode.PingPong ? (float)t : (float)Math.Clamp(t, 0, length);
            }
            set { t0 = value; at = Time.t; }
        }
        /// <summary>
        /// Does nothing, unlike Unity, which limits the state to animating that transform and its
        /// children.
        /// </summary>
        public void AddMixingTransform(Transform mix) { }
        WrapMode Mode => wrapMode != WrapMode.Default ? wrapMode : anim.wrapMode != WrapMode.Default ? anim.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
        internal bool Playing
        {
            get
            {
                if (!playing) return false;
                WrapMode m = Mode;
                if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever) return true;
                double t = t0 + (Time.t - at) * speedValue;
                if (speedValue >= 0 ? t < length : t > 0) return true;
                playing = false;
                t0 = 0;
                return false;
            }
        }
        internal void Begin(bool rewind)
        {
            if (rewind || !Playing) time = speedValue < 0 ? length : 0;
            playing = true;
            weight = 1;
        }
        internal void End() { playing = false; weight = 0; t0 = 0; }
    }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> clipNames = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> states;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states != null) return states;
                states = new Dictionary<string, AnimationState>();
                for (int i = 0; i < clips.Count; i++) states[clipNames[i]] = new AnimationState(this, clips[i], clipNames[i]);
                if (clip != null && !states.ContainsKey(clip.name)) states[clip.name] = new AnimationState(this, clip, clip.name);
                return states;
            }
        }
        public AnimationState this[string name] => name != null && States.TryGetValue(name, out var s) ? s : null;
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            clips.Add(clip); clipNames.Add(newName);
            States[newName] = new AnimationState(this, clip, newName);
        }
        public bool isPlaying { get { foreach (var s in States.Values) if (s.Playing) return true; return false; } }
        public bool IsPlaying(string name) => this[name]?.Playing ?? false;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode) => PlayState(animation, mode);
        /// <summary>
        /// fadeLength is ignored: the state starts at once with weight 1 and the other states on
        /// its layer stop, whereas Unity blends the weights over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => PlayState(animation, PlayMode.StopSameLayer);
        bool PlayState(string animation, PlayMode mode)
        {
            var s = this[animation];
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var o in States.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.End();
            s.Begin(false);
            return true;
        }
        public void Stop() { foreach (var s in States.Values) s.End(); }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }
        public IEnumerator GetEnumerator() => new List<AnimationState>(States.Values).GetEnumerator();
        internal override void EngineEnable() { if (playAutomatically && clip != null) Play(); }
        internal override void EngineDisable() => Stop();
    }
}
