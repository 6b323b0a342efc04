// Stand-in for the ControlFreak2 touch-input plug-in. With no touch controls on screen the plug-in
// passes the engine's Input through, so each call here reads UnityEngine.Input; the cursor settings
// are kept.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetButton(string name) => Input.GetButton(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
        public static bool GetKey(KeyCode key) => Input.GetKey(key);
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
        public static bool GetKeyUp(KeyCode key) => Input.GetKeyUp(key);
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static bool GetMouseButton(int button) => Input.GetMouseButton(button);
        public static bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);
        public static bool GetMouseButtonUp(int button) => Input.GetMouseButtonUp(button);
    }

    public static class CFScreen
    {
        public static bool lockCursor { get; set; }
    }

    public static class CFCursor
    {
        public static bool visible { get; set; } = true;
    }
}
