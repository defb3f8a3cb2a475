// Stand-in for Unity's Input: mouse and keys set for one frame by the host or a test; a mouse-down sends OnMouseDown to the colliders under it.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        static bool s_Down;
        static bool s_Held;
        static bool s_Up;
        static KeyCode s_Key;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == s_Key;

        // held остаётся до следующего SimulateMouse, down/up/клавиша - только на следующий кадр
        public static void SimulateMouse(Vector3 screenPos, bool down, bool held, bool up)
        {
            mousePosition = screenPos;
            s_Down = down;
            s_Held = held;
            s_Up = up;
        }

        public static void SimulateKeyDown(KeyCode key)
        {
            s_Key = key;
        }

        public static void BeginFrame()
        {
            Camera camera = Camera.main;
            if (s_Down && camera != null)
            {
                foreach (Collider2D collider in Physics2D.OverlapCircleAll(camera.ScreenToWorldPoint(mousePosition), 0))
                {
                    Engine.SendMessage(collider.gameObject, "OnMouseDown", null);
                }
            }
        }

        public static void EndFrame()
        {
            s_Down = false;
            s_Up = false;
            s_Key = KeyCode.None;
        }

        public static void ResetStandIn()
        {
            EndFrame();
            s_Held = false;
            mousePosition = Vector3.zero;
        }
    }
}
