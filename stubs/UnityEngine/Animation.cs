// Stand-in for the Unity engine: Animator, Animation and ParticleSystem. They remember what they were told and animate nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        [field: System.NonSerialized] public string playing { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop here, since no clip ever ends; in Unity a non-looping
        /// clip stops by itself.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }
        public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c != null && c.name == name); }
        public bool Play(string animation) { if (GetClip(animation) == null) return false; playing = animation; return true; }
        public void Stop() { playing = null; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetTrigger(string name) { values[name] = true; }
        public void SetBool(string name, bool value) { values[name] = value; }
    }

    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] bool m_playing;
        public bool enableEmission = true;
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }
}
