// Stand-in for Unity's Camera: the main camera and orthographic screen/world conversion on a 1920x1080 screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public float orthographicSize = 5;

        public Camera()
        {
            s_All.Add(this);
        }

        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                // Picks the first enabled, active camera, whereas Unity returns only one tagged
                // MainCamera.
                return s_All.Find(c => c.enabled && c.gameObject.activeInHierarchy);
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (position.y / Screen.height * 2 - 1) * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width,
                ((position.y - c.y) / orthographicSize + 1) / 2 * Screen.height, position.z - c.z);
        }
    }
}
