// Stand-in for the Unity engine: Animator, Animation and ParticleSystem. They remember what they were told and animate nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get { return 0f; } }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        [field: System.NonSerialized] public string playing { get; private set; }
        public bool isPlaying { get { return playing != null; } }
        public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c != null && c.name == name) ?? (clip != null && clip.name == name ? clip : null); }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { if (GetClip(animation) == null) return false; playing = animation; return true; }
        public void Stop() { playing = null; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>The state last asked for with Play.</summary>
        public string playedState { get; private set; }
        public void SetTrigger(string name) { values[name] = true; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetInteger(string name, int value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool b && b; }
        public int GetInteger(string name) { return values.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void Play(string stateName) { playedState = stateName; }
    }

    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] bool m_playing;
        public bool enableEmission = true;
        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }
}
