// Stand-in for the Google Play expansion-file (OBB) plug-in: platform and folder come from env GAME_PLATFORM / GAME_OBB_FOLDER.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        return Environment.GetEnvironmentVariable("GAME_PLATFORM") == "Android";
    }

    public static string GetExpansionFilePath()
    {
        return Environment.GetEnvironmentVariable("GAME_OBB_FOLDER");
    }

    // The first main.*.obb file in the folder (by name), or null.
    public static string GetMainOBBPath(string path)
    {
        if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return null;
        string[] files = Directory.GetFiles(path, "main.*.obb");
        if (files.Length == 0) return null;
        Array.Sort(files, StringComparer.Ordinal);
        return files[0];
    }

    public static void FetchOBB()
    {
        Debug.Log("FetchOBB: requested the main expansion file");
    }
}
