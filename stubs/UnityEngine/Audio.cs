// Stand-in for Unity's engine (UnityEngine): AudioClip and AudioSource, silent; a source "plays" for its clip's length of game time. Written for this game's calls; no sound device.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds: samples / frequency.
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        bool playing;
        float startTime;

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        // True from Play until clip.length of game time has passed (for ever when looping); false without a clip.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop) return true;
                return Time.time - startTime < clip.length;
            }
        }
    }
}
