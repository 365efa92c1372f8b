// Stand-in for the Unity engine: the HUD's GUIElement, GUIText, GUITexture, Font and TextMesh. They keep their values
// and draw nothing; GetScreenRect gives the rect the element would cover (screen pixels, y from the bottom).
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        /// <summary>Transform position is in viewport units (0..1) and localScale in screen fractions, as in Unity.</summary>
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            Rect inset = Inset();
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w / 2f + inset.x, p.y * Screen.height - h / 2f + inset.y, w + inset.width, h + inset.height);
        }

        internal virtual Rect Inset() { return new Rect(); }
    }

    public class GUIText : GUIElement
    {
        Material materialValue;

        public string text { get; set; } = "";
        public Font font { get; set; }
        public Vector2 pixelOffset { get; set; }
        public Material material
        {
            get { if (materialValue == null) materialValue = new Material { name = "Font Material" }; return materialValue; }
        }

        internal override Rect Inset()
        {
            Vector2 size = new GUIStyle().CalcSize(new GUIContent(text));
            return new Rect(pixelOffset.x, pixelOffset.y, size.x, size.y);
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }

        internal override Rect Inset() { return pixelInset; }
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
