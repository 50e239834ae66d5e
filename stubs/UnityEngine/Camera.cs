// Stand-in for Unity's engine (UnityEngine): Camera, an orthographic projection from its transform, orthographicSize and the screen's aspect. Written for this game's calls; no renderer.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float depth;

        // Every camera here projects orthographically.
        public bool orthographic { get { return true; } set { } }

        public float aspect { get { return Screen.height != 0 ? (float)Screen.width / Screen.height : 1f; } }

        // Screen pixels (y up) and a depth along the camera's forward -> world.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float w = Screen.width, h = Screen.height;
            Vector3 local = new Vector3(
                (screen.x / w - 0.5f) * 2f * orthographicSize * aspect,
                (screen.y / h - 0.5f) * 2f * orthographicSize,
                screen.z);
            return transform.position + transform.rotation * local;
        }

        // World -> screen pixels; z is the distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3(
                (local.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                (local.y / (2f * orthographicSize) + 0.5f) * Screen.height,
                local.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)), transform.forward);
        }

        // Enabled cameras on active objects.
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

        // The camera tagged "MainCamera", else the first camera, else null.
        public static Camera mainCamera
        {
            get
            {
                Camera[] all = allCameras;
                return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
    }
}
