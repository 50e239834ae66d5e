// Stand-in for Unity's engine (UnityEngine): Handheld full-screen movies (logged, they end at once) and the immediate-mode GUI (Button, Label). Written for this game's calls; no renderer, no video.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        // Nothing is shown: the call is logged and returns as if the film had ended.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public static class GUI
    {
        // True on the frame the left mouse button is released inside rect (GUI y counts from the top).
        public static bool Button(Rect rect, string text)
        {
            if (!Input.GetMouseButtonUp(0)) return false;
            Vector3 m = Input.mousePosition;
            return rect.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        public static void Label(Rect rect, string text) { }
    }
}
