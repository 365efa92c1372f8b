// Stand-in for the Unity engine: AudioClip, AudioSource, AudioListener. Nothing is heard: a source counts as playing
// for its clip's length (placeholders: 1 s) after Play, so the game's waits on sounds end.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float panLevel { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }

        /// <summary>True from Play until the clip's length has passed (a looping clip until Stop).</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time < startedAt + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f)); }
        }

        public void Play() { Play(0UL); }
        /// <summary>Starts after a delay given in samples at 44.1 kHz.</summary>
        public void Play(ulong delay)
        {
            playing = true;
            startedAt = Time.time + delay / 44100f;
        }
        public void PlayOneShot(AudioClip clip) { }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
