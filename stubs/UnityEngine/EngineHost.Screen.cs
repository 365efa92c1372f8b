// Stand-in for the Unity engine: the host's side of input and IMGUI. Taps become touches, every GUI call of a frame
// is recorded, and the record of the last completed frame is "the screen" the host prints and taps on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public enum ScreenItemKind { Label, Box, Button, Texture, Slider, ScrollView }

        /// <summary>One thing drawn by OnGUI: its rect on the screen (GUI coordinates, y from the top), text and texture name.</summary>
        public sealed class ScreenItem
        {
            public ScreenItemKind Kind { get; internal set; }
            public Rect Rect { get; internal set; }
            public string Text { get; internal set; }
            public string Texture { get; internal set; }
            public override string ToString() { return Kind + " " + (Text ?? "") + (Texture != null ? " <" + Texture + ">" : ""); }
        }

        /// <summary>Platform calls that do nothing here, in order: AndroidJavaObject members, Social.ShowAchievementsUI.</summary>
        public static readonly List<string> PlatformCalls = new List<string>();

        internal static Touch[] touches = new Touch[0];
        internal static TouchScreenKeyboard keyboard;
        static readonly List<Vector2> pendingTaps = new List<Vector2>();
        static readonly List<Vector2> guiTaps = new List<Vector2>();   // taps of this frame not yet taken by a button
        static List<ScreenItem> drawing = new List<ScreenItem>();
        static List<ScreenItem> lastScreen = new List<ScreenItem>();

        /// <summary>What the last completed frame drew, in drawing order.</summary>
        public static IReadOnlyList<ScreenItem> ScreenItems { get { return lastScreen; } }

        /// <summary>Touches the screen at a GUI point (y from the top) in the next frame; the touch ends a frame later.</summary>
        public static void Tap(float x, float y) { pendingTaps.Add(new Vector2(x, y)); }

        /// <summary>Taps the centre of the n-th (1-based) button of the last screen.</summary>
        public static bool TapButton(int n)
        {
            List<ScreenItem> buttons = Buttons();
            if (n < 1 || n > buttons.Count) return false;
            TapCentre(buttons[n - 1]);
            return true;
        }

        /// <summary>
        /// Taps the first button whose text (or texture name) is the given text, else the first that contains it, else
        /// the first texture of that name (a HUD button is a picture).
        /// </summary>
        public static bool TapButton(string text)
        {
            List<ScreenItem> buttons = Buttons();
            ScreenItem hit = buttons.Find(b => ButtonLabel(b) == text)
                ?? buttons.Find(b => ButtonLabel(b).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? lastScreen.Find(i => i.Kind == ScreenItemKind.Texture && "<" + i.Texture + ">" == text);
            if (hit == null) return false;
            TapCentre(hit);
            return true;
        }

        /// <summary>Types into the open on-screen keyboard and closes it (done). False when none was opened.</summary>
        public static bool Type(string text)
        {
            if (keyboard == null) return false;
            keyboard.text = text;
            keyboard.done = true;
            keyboard.active = false;
            return true;
        }

        /// <summary>The last screen as text: labels and boxes, [n: button], &lt;texture&gt;, one line each.</summary>
        public static string PrintScreen()
        {
            StringBuilder sb = new StringBuilder();
            int n = 0;
            foreach (ScreenItem item in lastScreen)
            {
                string text = (item.Text ?? "").Replace("\r", "").Replace("\n", " / ").Trim();
                switch (item.Kind)
                {
                    case ScreenItemKind.Button: sb.Append('[').Append(++n).Append(": ").Append(ButtonLabel(item)).Append(']'); break;
                    case ScreenItemKind.Slider: sb.Append("slider ").Append(text); break;
                    case ScreenItemKind.ScrollView: continue;
                    default:
                        if (text.Length > 0) sb.Append(text);
                        else if (item.Texture != null) sb.Append('<').Append(item.Texture).Append('>');
                        else continue;
                        break;
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        static List<ScreenItem> Buttons() { return lastScreen.FindAll(i => i.Kind == ScreenItemKind.Button); }
        static string ButtonLabel(ScreenItem b)
        {
            if (!string.IsNullOrEmpty(b.Text)) return b.Text.Replace("\r", "").Replace("\n", " / ");
            return "<" + (b.Texture ?? "none") + ">";
        }
        static void TapCentre(ScreenItem item) { Tap(item.Rect.x + item.Rect.width / 2f, item.Rect.y + item.Rect.height / 2f); }

        /// <summary>Began touches end, ended ones go, queued taps begin.</summary>
        internal static void BeginInputFrame()
        {
            List<Touch> next = new List<Touch>();
            foreach (Touch t in touches)
                if (t.touchPhase == TouchPhase.Began) next.Add(new Touch { id = t.id, pos = t.pos, touchPhase = TouchPhase.Ended });
            guiTaps.Clear();
            foreach (Vector2 p in pendingTaps)
            {
                int id = 0;
                while (next.Exists(t => t.id == id)) id++;
                next.Add(new Touch { id = id, pos = new Vector2(p.x, Screen.height - p.y), touchPhase = TouchPhase.Began });
                guiTaps.Add(p);
            }
            pendingTaps.Clear();
            touches = next.ToArray();
        }

        internal static void BeginGuiFrame()
        {
            drawing = new List<ScreenItem>();
            DrawGuiElements();
            GUI.BeginFrame();
        }

        // The cameras draw the enabled GUITextures (that have a texture) and GUITexts before OnGUI paints over them; a
        // text drawn again over itself (its shadows) shows once.
        static void DrawGuiElements()
        {
            foreach (GUIElement e in Object.FindObjectsOfType(typeof(GUIElement)))
            {
                if (!e.enabled) continue;
                Rect r = e.GetScreenRect();
                Rect rect = new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
                GUITexture picture = e as GUITexture;
                GUIText text = e as GUIText;
                if (picture != null && picture.texture != null) Draw(ScreenItemKind.Texture, rect, null, picture.texture);
                else if (text != null && !string.IsNullOrEmpty(text.text) && !drawing.Exists(i => i.Kind == ScreenItemKind.Label && i.Text == text.text))
                    Draw(ScreenItemKind.Label, rect, text.text, null);
            }
        }

        internal static void EndGuiFrame()
        {
            lastScreen = drawing;
            drawing = new List<ScreenItem>();
            guiTaps.Clear();
        }

        internal static void ResetInputAndGui()
        {
            touches = new Touch[0];
            keyboard = null;
            pendingTaps.Clear();
            guiTaps.Clear();
            drawing = new List<ScreenItem>();
            lastScreen = new List<ScreenItem>();
            GUI.ResetState();
            Social.Active = null;
            PlatformCalls.Clear();
        }

        /// <summary>Records a drawn item at an already placed rect.</summary>
        internal static void Draw(ScreenItemKind kind, Rect rect, string text, Texture texture)
        {
            drawing.Add(new ScreenItem { Kind = kind, Rect = rect, Text = text, Texture = texture != null ? texture.name : null });
        }

        /// <summary>Takes the first tap of this frame inside the rect, if any.</summary>
        internal static bool TakeTap(Rect rect, out Vector2 tap)
        {
            int i = guiTaps.FindIndex(p => rect.Contains(p));
            tap = i >= 0 ? guiTaps[i] : Vector2.zero;
            if (i < 0) return false;
            guiTaps.RemoveAt(i);
            return true;
        }

        internal static string Format(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
    }
}
