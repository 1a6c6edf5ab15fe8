// Stand-in for UnityEngine.Input (Unity engine, absent here): mouse button 0 and mousePosition, set through the
// stand-in's own Input.SetMouse. A press or release set between two frames is seen by GetMouseButtonDown/Up during
// the next frame only.
namespace UnityEngine
{
    public static class Input
    {
        private static bool pressed;
        private static bool pendingDown;
        private static bool pendingUp;
        private static bool down;
        private static bool up;

        public static bool multiTouchEnabled { get; set; }

        public static Vector3 mousePosition { get; private set; }

        public static void SetMouse(Vector3 position, bool isDown)
        {
            mousePosition = position;
            if (isDown && !pressed) pendingDown = true;
            if (!isDown && pressed) pendingUp = true;
            pressed = isDown;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void NextFrame()
        {
            down = pendingDown;
            up = pendingUp;
            pendingDown = pendingUp = false;
        }

        internal static void Reset()
        {
            pressed = pendingDown = pendingUp = down = up = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
