// Stand-in for the Unity engine API: Input (keyboard, mouse, touches, axes), fed by Engine.KeyDown/MouseMove/...
// Plain .NET code, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // This frame's state. Engine.InputNewFrame moves the events queued since the last Step in here.
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static Vector3 s_MousePosition;
        internal static Vector3 s_MouseDelta;
        internal static Vector2 s_ScrollDelta;
        internal static string s_InputString = "";
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly Dictionary<string, float> s_AxisOverrides = new Dictionary<string, float>();

        // Events fed between Steps, applied in order at the start of the next Step.
        internal static readonly List<Action> s_Pending = new List<Action>();

        // Unity's default input manager scales mouse movement and the wheel by 0.1 for the "Mouse X/Y/ScrollWheel" axes.
        private const float MouseAxisSensitivity = 0.1f;

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(MouseKey(button)); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(MouseKey(button)); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(MouseKey(button)); }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_ScrollDelta; } }
        public static string inputString { get { return s_InputString; } }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
                throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        // Keys give -1, 0 or 1 (no smoothing); the mouse axes give the movement of this frame.
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            if (axisName != null && s_AxisOverrides.TryGetValue(axisName, out value))
                return value;
            switch (axisName)
            {
                case "Horizontal":
                    // Only the keys feed this axis here; Unity's default input manager also feeds
                    // a joystick axis into "Horizontal" and "Vertical", and no joystick is read
                    // anywhere in this stub.
                    return KeyAxis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return KeyAxis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                case "Mouse X":
                    return s_MouseDelta.x * MouseAxisSensitivity;
                case "Mouse Y":
                    return s_MouseDelta.y * MouseAxisSensitivity;
                case "Mouse ScrollWheel":
                    return s_ScrollDelta.y * MouseAxisSensitivity;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        private static float KeyAxis(KeyCode pos, KeyCode posAlt, KeyCode neg, KeyCode negAlt)
        {
            float v = 0f;
            if (GetKey(pos) || GetKey(posAlt)) v += 1f;
            if (GetKey(neg) || GetKey(negAlt)) v -= 1f;
            return v;
        }

        internal static KeyCode MouseKey(int button)
        {
            return (KeyCode)((int)KeyCode.Mouse0 + button);
        }

        // Unity's key names: "a", "1", "space", "left shift", "up", "[1]", "f1", "mouse 0" ...
        internal static KeyCode KeyFromName(string name)
        {
            string n = name == null ? "" : name.Trim().ToLowerInvariant();
            if (n.Length == 1)
            {
                char c = n[0];
                if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || (c >= ' ' && c <= '@') || (c >= '[' && c <= '`'))
                    return (KeyCode)c;
            }
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9')
                return (KeyCode)((int)KeyCode.Keypad0 + (n[1] - '0'));
            int number;
            if (n.Length > 1 && n[0] == 'f' && int.TryParse(n.Substring(1), out number) && number >= 1 && number <= 15)
                return (KeyCode)((int)KeyCode.F1 + number - 1);
            if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out number) && number >= 0 && number <= 6)
                return MouseKey(number);
            switch (n)
            {
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
                case "clear": return KeyCode.Clear;
                case "return": return KeyCode.Return;
                case "pause": return KeyCode.Pause;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "delete": return KeyCode.Delete;
                case "[.]": return KeyCode.KeypadPeriod;
                case "[/]": return KeyCode.KeypadDivide;
                case "[*]": return KeyCode.KeypadMultiply;
                case "[-]": return KeyCode.KeypadMinus;
                case "[+]": return KeyCode.KeypadPlus;
                case "enter": return KeyCode.KeypadEnter;
                case "equals": return KeyCode.KeypadEquals;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "right": return KeyCode.RightArrow;
                case "left": return KeyCode.LeftArrow;
                case "insert": return KeyCode.Insert;
                case "home": return KeyCode.Home;
                case "end": return KeyCode.End;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
                case "numlock": return KeyCode.Numlock;
                case "caps lock": return KeyCode.CapsLock;
                case "scroll lock": return KeyCode.ScrollLock;
                case "right shift": return KeyCode.RightShift;
                case "left shift": return KeyCode.LeftShift;
                case "right ctrl": return KeyCode.RightControl;
                case "left ctrl": return KeyCode.LeftControl;
                case "right alt": return KeyCode.RightAlt;
                case "left alt": return KeyCode.LeftAlt;
                case "right cmd": return KeyCode.RightCommand;
                case "left cmd": return KeyCode.LeftCommand;
                case "alt gr": return KeyCode.AltGr;
                case "help": return KeyCode.Help;
                case "print screen": return KeyCode.Print;
                case "sys req": return KeyCode.SysReq;
                case "break": return KeyCode.Break;
                case "menu": return KeyCode.Menu;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Start of a Step: last frame's Down/Up sets and one-frame values are cleared, then the queued events apply.
        internal static void NewFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_InputString = "";
            s_ScrollDelta = Vector2.zero;
            Vector3 previousMouse = s_MousePosition;

            // Fingers still down carry over as Stationary; ended or cancelled ones are gone.
            List<Touch> kept = new List<Touch>();
            foreach (Touch t in s_Touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    continue;
                Touch c = t;
                c.phase = TouchPhase.Stationary;
                c.deltaPosition = Vector2.zero;
                kept.Add(c);
            }
            s_Touches = kept.ToArray();

            Action[] pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Action a in pending)
                a();

            s_MouseDelta = s_MousePosition - previousMouse;
        }

        internal static void Press(KeyCode key)
        {
            if (s_Held.Add(key))
                s_Down.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (s_Held.Remove(key))
                s_Up.Add(key);
        }

        internal static void Clear()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_MousePosition = Vector3.zero;
            s_MouseDelta = Vector3.zero;
            s_ScrollDelta = Vector2.zero;
            s_InputString = "";
            s_Touches = new Touch[0];
            s_AxisOverrides.Clear();
            s_Pending.Clear();
        }
    }
}
