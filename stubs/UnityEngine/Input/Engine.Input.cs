// Stand-in for the Unity engine API: the host's and tests' input feeding calls (our own Engine class).
// Plain .NET code, not Unity.

namespace UnityEngine
{
    public static partial class Engine
    {
        // Everything fed here is queued and becomes the input of the next Step.
        public static void KeyDown(KeyCode key) { Input.s_Pending.Add(() => Input.Press(key)); }
        public static void KeyUp(KeyCode key) { Input.s_Pending.Add(() => Input.Release(key)); }

        // Text typed during the next frame (Input.inputString); it presses no keys.
        public static void Type(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            Input.s_Pending.Add(() => Input.s_InputString += text);
        }

        public static void MouseMove(Vector3 screenPos) { Input.s_Pending.Add(() => Input.s_MousePosition = screenPos); }

        // Mouse buttons are the keys Mouse0..Mouse6, as in Unity.
        public static void MouseDown(int button) { KeyDown(Input.MouseKey(button)); }
        public static void MouseUp(int button) { KeyUp(Input.MouseKey(button)); }

        public static void Scroll(float delta)
        {
            Input.s_Pending.Add(() => Input.s_ScrollDelta = new Vector2(Input.s_ScrollDelta.x, Input.s_ScrollDelta.y + delta));
        }

        // Fixes an axis to a value (until Reset or the next SetAxis of that name), overriding keys and mouse.
        public static void SetAxis(string name, float value) { Input.s_Pending.Add(() => Input.s_AxisOverrides[name] = value); }

        // The touches of the next frame; fingers not Ended/Canceled stay down (Stationary) in the frames after.
        public static void SetTouches(params Touch[] touches)
        {
            Touch[] copy = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            Input.s_Pending.Add(() => Input.s_Touches = copy);
        }

        // Takes effect at once (Screen.width/height).
        public static void SetScreenSize(int w, int h)
        {
            Screen.w = w;
            Screen.h = h;
        }

        static partial void InputNewFrame()
        {
            Input.NewFrame();
        }

        static partial void ResetInput()
        {
            Input.Clear();
        }
    }
}
