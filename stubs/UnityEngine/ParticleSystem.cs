// Stand-in for Unity's engine (UnityEngine): ParticleSystem, which keeps its settings; nothing is drawn. Written for this game's calls; no renderer.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float duration = 5f;
        public float emissionRate = 10f;
        public uint randomSeed;

        // Nothing to emit: playing and stopping have no effect here.
        public void Play() { }
        public void Stop() { }
    }
}
