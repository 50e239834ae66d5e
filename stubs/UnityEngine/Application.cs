// Stand-in for Unity's engine (UnityEngine): Application (scene loading through the host's builders, language, editor flag, OpenURL logged); SystemLanguage. Written for this game's calls; no renderer, no browser.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        // True from a LoadLevel call until the load is done at the end of that frame.
        public static bool isLoadingLevel { get; internal set; }
        // The stand-in plays the editor's play mode: the mouse is the pointer.
        public static bool isEditor { get { return true; } }

        // From the environment variable GAME_SYSTEM_LANGUAGE (a SystemLanguage name), default English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE"), true, out lang) ? lang : SystemLanguage.English;
            }
        }

        // The load happens at the end of the frame: the old scene's objects (but DontDestroyOnLoad ones) are
        // destroyed, the registered builder runs, then the new objects wake. Additive keeps what is there
        // and leaves loadedLevelName.
        public static void LoadLevel(string name) { Host.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Host.QueueLoad(name, true); }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
