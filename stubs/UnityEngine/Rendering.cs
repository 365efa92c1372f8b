// Stand-in for the Unity engine: cameras, renderers, materials, textures, lights and meshes. They keep their state and
// draw nothing. Cameras project with a plain pinhole (or orthographic) model from their transform, for touch picking.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        const float NearClip = 0.3f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool useOcclusionCulling { get; set; } = true;
        /// <summary>Viewport rect: fractions of the screen.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }

        /// <summary>The enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                // Unity returns null when no enabled camera is tagged MainCamera, but this stub
                // falls back to the first enabled camera.
                return first;
            }
        }

        /// <summary>Screen pixels (y from the bottom); z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float halfH = HalfHeight(local.z);
            Rect pr = pixelRect;
            float vx = local.x / (halfH * pr.width / pr.height), vy = local.y / halfH;
            return new Vector3(pr.x + (vx + 1f) / 2f * pr.width, pr.y + (vy + 1f) / 2f * pr.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float halfH = HalfHeight(position.z);
            float vx = (position.x - pr.x) / pr.width * 2f - 1f, vy = (position.y - pr.y) / pr.height * 2f - 1f;
            Vector3 local = new Vector3(vx * halfH * pr.width / pr.height, vy * halfH, position.z);
            return transform.position + transform.TransformDirection(local);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClip));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        /// <summary>Half the view height at a depth.</summary>
        float HalfHeight(float depth)
        {
            if (orthographic) return orthographicSize;
            float h = Mathf.Abs(depth) < 1e-6f ? 1e-6f : depth;
            return h * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2f);
        }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];

        public bool enabled { get; set; } = true;
        /// <summary>Nothing is culled here: visible while enabled on an active object.</summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
        /// <summary>The renderer's material (a blank one is made when it has none).</summary>
        public Material material
        {
            // Unity gives the renderer its own copy of the shared material on first access. Here
            // the shared material itself comes back, so changes reach every renderer that shares
            // it.
            get { if (sharedMaterial == null) sharedMaterial = new Material { name = name }; return mats[0]; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) if (mats[i] == null) mats[i] = new Material { name = name };
                return (Material[])mats.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        internal float startWidth = 1f, endWidth = 1f;

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, Mathf.Max(count, 0)); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    /// <summary>Named shader properties, kept and given back.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material() { color = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// This is true only for names set on this material or copied from its source, so _Color is
        /// present from the start. Unity asks the shader instead.
        /// </summary>
        public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
        public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }
        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 value) { props[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + " offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get<Vector2>(propertyName + " offset"); }
        public void SetTextureScale(string propertyName, Vector2 scale) { props[propertyName + " scale"] = scale; }

        T Get<T>(string key)
        {
            object value;
            return props.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This is always true here. In Unity it depends on whether the graphics hardware can run
        /// the shader.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    /// <summary>Placeholder images are 64x64.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// This is always white here, whatever u and v are. Unity samples the texture.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return Color.white; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public void DiscardContents() { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Each Blit overload is empty here, so dest is left as it was. Unity draws source into
        /// dest, through mat when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Mesh : Object
    {
        readonly List<int[]> triangles = new List<int[]> { new int[0] };

        /// <summary>
        /// Unity's getter returns a copy. Here the stored array itself comes back, so writes into
        /// it change the mesh.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int subMeshCount
        {
            get { return triangles.Count; }
            set { while (triangles.Count < value) triangles.Add(new int[0]); if (value >= 0 && value < triangles.Count) triangles.RemoveRange(value, triangles.Count - value); }
        }

        public int[] GetTriangles(int submesh) { return (int[])triangles[submesh].Clone(); }
        public void SetTriangles(int[] indices, int submesh) { triangles[submesh] = (int[])indices.Clone(); }
    }

    public class MeshFilter : Component
    {
        Mesh meshValue;

        public Mesh mesh
        {
            get { if (meshValue == null) meshValue = new Mesh { name = name }; return meshValue; }
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    /// <summary>The quality level and the texture size limit (0 full size, 1 half...): only held.</summary>
    public static class QualitySettings
    {
        static int level;

        public static int masterTextureLimit { get; set; }
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }
}
