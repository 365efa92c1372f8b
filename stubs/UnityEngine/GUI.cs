// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUIUtility, GUISkin, GUIStyle, GUIStyleState, GUIContent).
// Nothing is drawn: every call is recorded on EngineHost's screen, and taps answer Button and HorizontalSlider.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0, ScaleToFit = 2 }

    public static class GUI
    {
        struct ScrollView { public Vector2 offset; public Rect? clip; }

        static readonly Stack<ScrollView> scrollViews = new Stack<ScrollView>();
        static Vector2 offset;   // where the current scroll view's content origin lies on the screen
        static Rect? clip;       // visible part of the current scroll view (none at top level)
        static GUISkin skinValue;

        public static Color color { get; set; } = Color.white;
        /// <summary>Kept and given back; the stand-in's matrix holds no transform, so rects are not changed by it.</summary>
        public static Matrix4x4 matrix { get; set; }

        public static GUISkin skin
        {
            get { if (skinValue == null) skinValue = new GUISkin { name = "Default" }; return skinValue; }
            set { skinValue = value; }
        }

        public static void Label(Rect position, string text) { Label(position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(EngineHost.ScreenItemKind.Label, position, text, null); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record(EngineHost.ScreenItemKind.Label, position, content); }

        public static void Box(Rect position, string text, GUIStyle style) { Record(EngineHost.ScreenItemKind.Box, position, text, null); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Record(EngineHost.ScreenItemKind.Box, position, content); }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            if (image != null) Record(EngineHost.ScreenItemKind.Texture, position, null, image);
        }

        /// <summary>True in the frame a tap lands on the button (the first button drawn under the tap takes it).</summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, text, null); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton(position, null, image); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return content == null ? DoButton(position, null, null) : DoButton(position, content.text, content.image);
        }

        /// <summary>A tap on the slider sets the value in proportion to where it lands.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Rect? r = Place(position);
            Vector2 tap;
            if (r.HasValue && EngineHost.TakeTap(r.Value, out tap))
                value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((tap.x - r.Value.x) / r.Value.width);
            if (r.HasValue) EngineHost.Draw(EngineHost.ScreenItemKind.Slider, r.Value, EngineHost.Format(value), null);
            return value;
        }

        /// <summary>Content drawn until EndScrollView is offset by the scroll position and clipped to the view.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(viewRect.width - position.width, 0f));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(viewRect.height - position.height, 0f));
            Rect screen = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
            Rect? visible = Intersect(clip, screen);
            if (visible.HasValue) EngineHost.Draw(EngineHost.ScreenItemKind.ScrollView, visible.Value, null, null);
            scrollViews.Push(new ScrollView { offset = offset, clip = clip });
            offset = new Vector2(screen.x - scrollPosition.x - viewRect.x, screen.y - scrollPosition.y - viewRect.y);
            clip = visible ?? new Rect(screen.x, screen.y, 0f, 0f);
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            if (scrollViews.Count == 0) return;
            ScrollView s = scrollViews.Pop();
            offset = s.offset;
            clip = s.clip;
        }

        internal static void BeginFrame()
        {
            scrollViews.Clear();
            offset = Vector2.zero;
            clip = null;
        }

        internal static void ResetState()
        {
            BeginFrame();
            color = Color.white;
            matrix = default(Matrix4x4);
            skinValue = null;
        }

        static bool DoButton(Rect position, string text, Texture image)
        {
            Rect? r = Place(position);
            if (!r.HasValue) return false;
            EngineHost.Draw(EngineHost.ScreenItemKind.Button, r.Value, text, image);
            Vector2 tap;
            return EngineHost.TakeTap(r.Value, out tap);
        }

        static void Record(EngineHost.ScreenItemKind kind, Rect position, GUIContent content)
        {
            if (content != null) Record(kind, position, content.text, content.image);
        }

        static void Record(EngineHost.ScreenItemKind kind, Rect position, string text, Texture image)
        {
            Rect? r = Place(position);
            if (r.HasValue) EngineHost.Draw(kind, r.Value, text, image);
        }

        /// <summary>The rect on the screen: moved by the scroll views, cut to the visible part; null when hidden.</summary>
        static Rect? Place(Rect position)
        {
            return Intersect(clip, new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height));
        }

        static Rect? Intersect(Rect? clipRect, Rect r)
        {
            if (!clipRect.HasValue) return r;
            Rect c = clipRect.Value;
            float x0 = Mathf.Max(c.xMin, r.xMin), y0 = Mathf.Max(c.yMin, r.yMin);
            float x1 = Mathf.Min(c.xMax, r.xMax), y1 = Mathf.Min(c.yMax, r.yMax);
            if (x1 <= x0 || y1 <= y0) return null;
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
    }

    public static class GUIUtility
    {
        /// <summary>Rotation is not modelled (the stand-in's matrix holds no transform); drawn rects stay as given.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    /// <summary>A skin answers any style name with its own (cached) style of that name.</summary>
    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!styles.TryGetValue(styleName ?? "", out style))
            {
                style = new GUIStyle { name = styleName };
                styles[styleName ?? ""] = style;
            }
            return style;
        }
    }

    /// <summary>Text sizes from a fixed font: 10 px per character, 20 px per line, words wrapped to the width.</summary>
    public class GUIStyle
    {
        const float CharWidth = 10f, LineHeight = 20f;

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public float lineHeight { get { return LineHeight; } }

        public float CalcHeight(GUIContent content, float width)
        {
            string text = content != null ? content.text : null;
            if (string.IsNullOrEmpty(text)) return content != null && content.image != null ? content.image.height : LineHeight;
            int perLine = Mathf.Max(1, (int)(width / CharWidth));
            int lines = 0;
            foreach (string line in Lines(text)) lines += Mathf.Max(1, Mathf.CeilToInt(line.Length / (float)perLine));
            return lines * LineHeight;
        }

        public Vector2 CalcSize(GUIContent content)
        {
            string text = content != null ? content.text : null;
            if (string.IsNullOrEmpty(text))
                return content != null && content.image != null ? new Vector2(content.image.width, content.image.height) : new Vector2(0f, LineHeight);
            string[] lines = Lines(text);
            int longest = 0;
            foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
            return new Vector2(longest * CharWidth, lines.Length * LineHeight);
        }

        static string[] Lines(string text) { return text.Replace("\r", "").Split('\n'); }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }

        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; }
    }
}
