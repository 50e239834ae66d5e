// The example host: starts the game at its loader scene, then plays the commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using net.cape.legoelves.view.hiddenobject;

namespace Example
{
    public static class Program
    {
        const int MoveTicks = 5;

        public static void Main(string[] args)
        {
            Host.Reset();
            Scenes.RegisterAll();
            // A scene name as argument starts there, as the editor plays the open scene (the sound test's).
            Application.LoadLevel(args.Length > 0 ? args[0] : "ObbLoader");
            Host.Tick();

            string line;
            while ((line = Console.ReadLine()) != null)
                RunCommand(line);
            Host.Run(5f);
        }

        // One command: "wait SECONDS", "tap TARGET" or "drag TARGET TO...". Blank lines and "#" comments do nothing.
        public static void RunCommand(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            string scene = Application.loadedLevelName;

            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                Console.WriteLine("> " + line.Trim());
                Host.Run(seconds);
            }
            else if ((words[0] == "tap" && words.Length == 2) || (words[0] == "drag" && words.Length >= 3))
            {
                string missing = words.Skip(1).FirstOrDefault(t => !TryScreenPoint(t, out Vector2 _));
                if (missing != null) { Console.WriteLine("No target: " + missing); return; }
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "tap") Tap(words[1]);
                else Drag(words[1], words.Skip(2).ToArray());
            }
            else
            {
                Console.WriteLine("Unknown command: " + line.Trim());
            }
            if (Application.loadedLevelName != scene) Console.WriteLine("(scene " + Application.loadedLevelName + ")");
        }

        // Presses and releases the pointer on the target, a frame each.
        public static void Tap(string target)
        {
            Vector2 p = ScreenPoint(target);
            Host.SetMouse(p.x, p.y, true);
            Host.Tick();
            Host.SetMouse(p.x, p.y, false);
            Host.Tick();
        }

        // Presses on FROM, moves through each TO in a few frames each, and releases at the last one.
        public static void Drag(string from, params string[] to)
        {
            Vector2 p = ScreenPoint(from);
            Host.SetMouse(p.x, p.y, true);
            Host.Tick();
            foreach (string next in to)
            {
                Vector2 q = ScreenPoint(next);
                for (int i = 1; i <= MoveTicks; i++)
                {
                    Vector2 m = Vector2.Lerp(p, q, (float)i / MoveTicks);
                    Host.SetMouse(m.x, m.y, true);
                    Host.Tick();
                }
                p = q;
            }
            Host.SetMouse(p.x, p.y, false);
            Host.Tick();
        }

        // A target: "x,y" in pixels, a hidden item's id (its "Texture" child), or the name of an active GameObject.
        public static Vector2 ScreenPoint(string target)
        {
            if (!TryScreenPoint(target, out Vector2 p)) throw new ArgumentException("No target named " + target);
            return p;
        }

        public static bool TryScreenPoint(string target, out Vector2 point)
        {
            point = Vector2.zero;
            string[] xy = target.Split(',');
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                point = new Vector2(x, y);
                return true;
            }

            GameObject obj = null;
            HiddenItem item = UnityEngine.Object.FindObjectsOfType<HiddenItem>().FirstOrDefault(h => h.id == target);
            if (item != null)
            {
                Transform texture = item.transform.FindChild("Texture");
                obj = texture != null ? texture.gameObject : item.gameObject;
            }
            if (obj == null) obj = GameObject.Find(target);
            if (obj == null) return false;

            // A gesture's points are seen through its trail camera.
            MotionMinigame gesture = obj.transform.root.GetComponent<MotionMinigame>();
            Camera cam = gesture != null ? gesture.trailCamera : Camera.allCameras.FirstOrDefault(c => c.transform.root == obj.transform.root);
            if (cam == null) cam = Camera.mainCamera;
            Vector3 s = cam.WorldToScreenPoint(obj.transform.position);
            point = new Vector2(s.x, s.y);
            return true;
        }
    }
}
