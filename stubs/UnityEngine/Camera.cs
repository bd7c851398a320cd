// Stand-in for the Unity engine's Camera and Screen (UnityEngine), orthographic only; not Unity's code.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (!c.destroyed && c.enabled && c.go.activeInHierarchy && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (s.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                               p.y + (s.y / Screen.height * 2 - 1) * orthographicSize, p.z + s.z);
        }
    }
}
