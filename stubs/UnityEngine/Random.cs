// Stand-in for Unity's engine (UnityEngine): Random, on System.Random with a seed the host or a test can set. Written for this game's calls; no renderer.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);
        static int _seed;

        public static int seed { get { return _seed; } set { _seed = value; rng = new System.Random(value); } }
        public static float value { get { return (float)rng.NextDouble(); } }

        // max is excluded.
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
