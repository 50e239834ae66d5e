// Stand-in for Unity's engine (UnityEngine): Debug logging, printed and kept in Host.Log. Written for this game's calls; no renderer.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Host.Write(Text(message)); }
        public static void LogWarning(object message) { Host.Write(Text(message)); }
        public static void LogError(object message) { Host.Write(Text(message)); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
