// Stand-in for Unity's engine (UnityEngine): Resources.Load (files beside the program, host-registered prefabs); TextAsset, Texture, Texture2D. Written for this game's calls; no renderer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // Resources/<path>.xml|.txt|.csv -> TextAsset, .png -> Texture2D sized from its header,
        // else the prefab the host registered under path (built once), else null.
        public static Object Load(string path)
        {
            Object o;
            if (cache.TryGetValue(path, out o) && o) return o;
            o = LoadFile(path);
            if ((object)o == null && Host.prefabs.ContainsKey(path)) o = Host.MakePrefab(Host.prefabs[path]);
            if ((object)o != null) cache[path] = o;
            return o;
        }

        /// <summary>
        /// The body is empty: nothing is unloaded and no AsyncOperation is returned, unlike Unity,
        /// which frees unreferenced assets and returns an operation to wait on.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static Object LoadFile(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            foreach (string ext in new[] { ".xml", ".txt", ".csv" })
                if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
            if (!File.Exists(file + ".png")) return null;
            byte[] head = new byte[24];
            using (FileStream s = File.OpenRead(file + ".png")) s.ReadExactly(head, 0, Math.Min(24, (int)s.Length));
            // Only the width and height are read from the PNG header and the pixels are never
            // decoded, so GetPixel gives white, unlike a texture that Unity imports.
            return new Texture2D(BigEndian(head, 16), BigEndian(head, 20)) { name = name };
        }

        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Pixels are white until set; Apply has nothing to upload.
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public Color GetPixel(int x, int y)
        {
            if (pixels == null) return new Color(1f, 1f, 1f, 1f);
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (pixels == null) { pixels = new Color[width * height]; Array.Fill(pixels, new Color(1f, 1f, 1f, 1f)); }
            pixels[y * width + x] = color;
        }

        internal override Object Clone()
        {
            Texture2D t = (Texture2D)base.Clone();
            if (pixels != null) t.pixels = (Color[])pixels.Clone();
            return t;
        }
    }
}
