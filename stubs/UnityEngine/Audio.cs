// Part of the stand-in for the Unity engine: AudioSource and AudioClip; plays are only logged.
namespace UnityEngine
{
    public enum AudioRolloffMode { Linear }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        // Sounds are not placed in space, so the distance settings are not kept.
        public float minDistance { set { } }
        public float maxDistance { set { } }
        public AudioRolloffMode rolloffMode { set { } }

        // Playing until stopped, paused or disabled; a clip that does not loop also ends after its length.
        public bool isPlaying
        {
            get { return playing && !paused && (loop || clip == null || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            if (clip == null) return;
            if (!paused) startTime = Time.time;
            playing = true; paused = false;
            Debug.Log("play " + clip.name);
        }

        public void Pause() { if (playing) paused = true; }
        public void Stop() { playing = paused = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null) Debug.Log("play " + clip.name);
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }
}
