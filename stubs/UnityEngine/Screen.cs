// Stand-in for Unity's engine (UnityEngine): Screen size, set by the host. Written for this game's calls; no renderer.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }
}
