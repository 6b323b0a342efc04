// Stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs, Application, Screen,
// Debug, the immediate-mode GUI and Gizmos. Effects a player would notice go to the host's log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl, RightControl, LeftAlt,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Keys (by KeyCode name), named buttons and mouse buttons, held and released by the host.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector2? click;

        internal static void Press(string key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(string key) { if (held.Remove(key)) up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); click = null; }
        internal static void Clear() { held.Clear(); axes.Clear(); EndFrame(); }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
        public static bool GetButton(string button) => held.Contains(button);
        public static bool GetButtonDown(string button) => down.Contains(button);
        /// <summary>
        /// This returns the host's value as set, with no smoothing or key mapping, unlike Unity's
        /// input axes.
        /// </summary>
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out var v) ? v : 0;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    /// <summary>Saved progress: kept in memory and, where the host names a file, written there.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        public static string File
        {
            get => file;
            set
            {
                file = value;
                if (System.IO.File.Exists(value))
                    foreach (var line in System.IO.File.ReadAllLines(value).Select(l => l.Split('=')))
                        ints[line[0]] = int.Parse(line[1]);
            }
        }

        internal static void Clear() { ints.Clear(); file = null; }
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            if (file != null) System.IO.File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(int index) => Engine.LoadScene(index);
        public static void LoadLevel(string name) => Engine.LoadScene(name);
        /// <summary>
        /// This only logs; Unity closes the running player.
        /// </summary>
        public static void Quit() => Engine.Print("quit");
        public static void ExternalEval(string script) => Engine.Print("page script: " + script);
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults the host may change. Unity reports the real window size and
        /// makes these read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogWarning(object message) => Engine.Print("warning: " + message);
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Font : Object { }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
    }

    public class RectOffset { public int left, right, top, bottom; }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    /// <summary>Each frame's calls are kept in Engine.Gui; a Button is pressed by a host click inside it.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        static void Add(string kind, Rect r, string text) => Engine.Gui.Add(new Engine.GuiCall(kind, r, text, color.a));

        public static void Label(Rect r, string text) => Add("Label", r, text);
        /// <summary>
        /// The style is ignored here, as in every overload that takes one; Unity draws with it.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) => Add("Label", r, text);
        public static void Box(Rect r, string text) => Add("Box", r, text);
        public static void Box(Rect r, string text, GUIStyle style) => Add("Box", r, text);
        public static void DrawTexture(Rect r, Texture2D texture) => Add("Texture", r, texture ? texture.name : "");
        public static bool Button(Rect r, string text) => Button(r, text, null);
        public static bool Button(Rect r, string text, GUIStyle style)
        {
            Add("Button", r, text);
            return Input.click is Vector2 p && r.Contains(p);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// This draws nothing; Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class GUITexture : Component
    {
        public Texture2D texture;
        public Rect pixelInset;
    }
}
