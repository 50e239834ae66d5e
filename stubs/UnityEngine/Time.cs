// Stand-in for Unity's engine (UnityEngine): Time (game time advanced by the host's fixed step). Written for this game's calls; no renderer.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;   // kept in double so long runs do not drift

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
