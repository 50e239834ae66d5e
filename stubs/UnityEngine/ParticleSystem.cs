// Stand-in for Unity's engine (UnityEngine): ParticleSystem, which keeps its settings and play state; nothing is drawn. Written for this game's calls; no renderer.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float duration = 5f;
        public float emissionRate = 10f;
        public uint randomSeed;

        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
