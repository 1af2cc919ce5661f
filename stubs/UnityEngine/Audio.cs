// Stand-in for the Unity engine: AudioSource and AudioClip. They keep their state and play nothing.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// length is always 0 here; Unity gives the clip's duration in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_volume = 1f;
        [System.NonSerialized] bool m_playing;
        public AudioClip clip;
        public bool loop, mute;
        public AudioRolloffMode rolloffMode;
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
