// Stand-in for the Unity engine: Resources and TextAsset. Assets come from src/Assets/Resources: a <path>.prefab
// text file is a prefab, any other <path>.* file a TextAsset, anything else a blank placeholder.
//
// Prefab file format: one block per component, the class name alone on a line (a first block `GameObject` sets
// name/tag/layer), then `field = value` lines: numbers, strings ("quotes" optional), true/false, enum names,
// comma-separated numbers for Vector3/Color/Rect, `Resources:<path>` for another asset (`Resources:<path>#<child path>`
// for a component of one of its children; these references are set once the whole file is read), `a; b; c` for arrays.
// `child <name>` (or `child <parent path>/<name>`) starts a child object; `#` lines are comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load(path, ArtType(path)); }

        // Art loaded without a type is a blank placeholder of the kind its folder holds.
        static Type ArtType(string path)
        {
            switch (path.Substring(0, Math.Max(0, path.IndexOf('/'))))
            {
                case "Textures": case "Normals": case "Guide": return typeof(Texture2D);
                case "VO": return typeof(AudioClip);
                case "Models": case "Hairs": case "VFX": case "Sets": return typeof(GameObject);
                default: return typeof(Object);
            }
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            Object asset;
            foreach (string key in new[] { path, path + "|" + type.FullName })
                if (cache.TryGetValue(key, out asset) && asset && type.IsInstanceOfType(asset)) return asset;
            string[] files = FindFiles(path);
            string prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (prefab != null && type.IsAssignableFrom(typeof(GameObject)))
            {
                GameObject root = new GameObject(name, true);
                cache[path] = root;   // before reading, so the prefab may refer to itself
                LoadPrefab(prefab, root);
                return root;
            }
            string data = files.FirstOrDefault(f => !f.EndsWith(".prefab"));
            if (data != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                cache[path] = asset = new TextAsset { name = name, bytes = File.ReadAllBytes(data) };
                return asset;
            }
            // A path with no matching file, or a file whose kind does not fit the asked type, is
            // handed to EngineHost.Placeholder here, unlike Unity, where Resources.Load returns
            // null for an asset it cannot find.
            cache[path + "|" + type.FullName] = asset = EngineHost.Placeholder(type, name);
            // a character model's art carries its Animation
            if (asset is GameObject && path.StartsWith("Models/", StringComparison.OrdinalIgnoreCase)) ((GameObject)asset).AddComponent(typeof(Animation));
            return asset;
        }

        /// <summary>
        /// UnloadAsset does nothing in this stub, unlike Unity, which frees the asset's memory so
        /// that a later Load reads it again; here the asset stays in the cache.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// This stub frees nothing and just returns a new AsyncOperation, unlike Unity, which
        /// unloads every asset that is no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void ClearCache() { cache.Clear(); }

        // The files <path>.* under the Resources folder, matched without regard to case as on Unity's desktop players.
        static string[] FindFiles(string path)
        {
            string dir = EngineHost.ResourcesPath;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
            if (dir == null || !Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")
                && string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        static void LoadPrefab(string file, GameObject root)
        {
            GameObject go = root;
            object target = null;
            int lineNo = 0;
            List<Action> later = new List<Action>();
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try
                {
                    int eq = line.IndexOf('=');
                    if (line.StartsWith("child "))
                    {
                        string childPath = line.Substring(6).Trim();
                        int slash = childPath.LastIndexOf('/');
                        Transform parent = slash < 0 ? root.transform : root.transform.Find(childPath.Substring(0, slash));
                        go = new GameObject(childPath.Substring(slash + 1), true);
                        go.transform.SetParentRaw(parent);
                        target = null;
                    }
                    else if (eq < 0)
                    {
                        Type type = line == "GameObject" ? typeof(GameObject) : FindType(line);
                        if (type == null) throw new FormatException("unknown class " + line);
                        target = type == typeof(GameObject) ? go : (object)(go.GetComponent(type) ?? go.AddComponent(type));
                    }
                    else if (target == null) throw new FormatException("a field line outside a component block");
                    else if (!line.Substring(eq).Contains("Resources:")) SetMember(target, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                    else
                    {
                        object t = target;
                        string member = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim(), at = file + "(" + lineNo + "): ";
                        later.Add(delegate
                        {
                            try { SetMember(t, member, value); }
                            catch (Exception e) { throw new FormatException(at + e.Message, e); }
                        });
                    }
                }
                catch (Exception e) when (!(e is FileNotFoundException))
                {
                    throw new FormatException(file + "(" + lineNo + "): " + e.Message, e);
                }
            }
            foreach (Action set in later) set();
            foreach (Component c in root.GetComponentsInChildren(typeof(Component), true)) EngineHost.FillPlaceholders(c);
        }

        static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            t = typeof(Object).Assembly.GetType("UnityEngine." + name);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (t == null) t = a.GetType(name);
            return types[name] = t;
        }

        static void SetMember(object target, string member, string value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null) { f.SetValue(target, Parse(f.FieldType, value)); return; }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, Parse(p.PropertyType, value)); return; }
            }
            throw new FormatException(target.GetType().Name + " has no field " + member);
        }

        static object Parse(Type type, string s)
        {
            if (s.StartsWith("Resources:"))
            {
                string[] parts = s.Substring(10).Trim().Split('#');
                if (!typeof(Component).IsAssignableFrom(type)) return Load(parts[0], type);
                GameObject go = Load(parts[0], typeof(GameObject)) as GameObject;
                Transform t = go == null ? null : parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                return t != null ? t.GetComponent(type) : null;
            }
            if (type == typeof(string)) return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                string[] items = s.Length == 0 ? new string[0] : s.Split(s.Contains(";") || !element.IsPrimitive && element != typeof(string) && element.IsValueType ? ';' : ',');
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    object v = Parse(element, items[i].Trim());
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (type.IsValueType)
            {
                object[] numbers = s.Trim('(', ')').Split(',').Select(n => (object)float.Parse(n.Trim(), CultureInfo.InvariantCulture)).ToArray();
                ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .First(c => c.GetParameters().Length == numbers.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                return ctor.Invoke(numbers);
            }
            throw new FormatException("can't read a " + type.Name + " from '" + s + "'");
        }
    }

    /// <summary>A data file from the Resources folder.</summary>
    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public byte[] bytes { get { return data; } internal set { data = value; } }
        /// <summary>The file as UTF-8 text (a byte-order mark is dropped).</summary>
        public string text
        {
            get { using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); }
        }
    }

    public static partial class EngineHost
    {
        static string resourcesPath;

        /// <summary>The Resources folder; by default src/Assets/Resources of the repository holding the program.</summary>
        public static string ResourcesPath
        {
            get
            {
                if (resourcesPath == null)
                    foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                        for (DirectoryInfo d = new DirectoryInfo(start); d != null && resourcesPath == null; d = d.Parent)
                            if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets", "Resources")))
                                resourcesPath = Path.Combine(d.FullName, "src", "Assets", "Resources");
                return resourcesPath;
            }
        }
    }
}
