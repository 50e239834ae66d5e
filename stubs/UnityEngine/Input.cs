// Stand-in for Unity's engine (UnityEngine): Input (mouse, touches, keys) as fed by the host per frame; Touch, TouchPhase, KeyCode. Written for this game's calls; no device.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool fed, held, down, up;   // fed: the host's button state for the next frames
        internal static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        // Only the left button (0) is fed.
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        // No keyboard here.
        public static bool GetKeyDown(KeyCode key) { return false; }

        internal static void SetMouse(float x, float y, bool button) { mousePosition = new Vector3(x, y, 0f); fed = button; }

        // Down/Up are true on the one frame the held state changes.
        internal static void NextFrame() { down = fed && !held; up = !fed && held; held = fed; }

        internal static void Clear() { fed = held = down = up = false; mousePosition = Vector3.zero; current = new Touch[0]; }
    }
}
