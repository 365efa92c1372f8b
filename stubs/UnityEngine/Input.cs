// Stand-in for the Unity engine: Input (touch only), Touch, TouchPhase, TouchScreenKeyboard and Screen.
// Touches come from the host's taps (EngineHost.Tap); positions have y from the bottom, as in Unity.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        internal int id;
        internal Vector2 pos;
        internal TouchPhase touchPhase;

        public int fingerId { get { return id; } }
        public Vector2 position { get { return pos; } }
        public Vector2 deltaPosition { get { return Vector2.zero; } }   // taps don't move
        public TouchPhase phase { get { return touchPhase; } }
    }

    public static class Input
    {
        public static Touch[] touches { get { return (Touch[])EngineHost.touches.Clone(); } }
        public static int touchCount { get { return EngineHost.touches.Length; } }
        public static Touch GetTouch(int index) { return EngineHost.touches[index]; }

        /// <summary>True in the frame a touch began.</summary>
        public static bool anyKeyDown
        {
            get
            {
                foreach (Touch t in EngineHost.touches) if (t.touchPhase == TouchPhase.Began) return true;
                return false;
            }
        }
    }

    public enum TouchScreenKeyboardType { Default = 0 }

    /// <summary>The on-screen keyboard: the last one opened receives what the host types (EngineHost.Type).</summary>
    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool done { get; internal set; }
        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            EngineHost.keyboard = new TouchScreenKeyboard { text = text ?? "", active = true };
            return EngineHost.keyboard;
        }
    }

    /// <summary>A 1024x768 screen: the height the game's layout was designed for (Device.GetScreenMultiplier).</summary>
    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }
}
