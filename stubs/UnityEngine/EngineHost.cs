// Stand-in for the Unity engine: the host side (scenes, the frame loop, messages by reflection, coroutines,
// Destroy and Instantiate). The start program and the tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Every frame moves the clock on by exactly this step times Time.timeScale, whereas a
        /// Unity frame lasts as long as it takes to run.
        /// </summary>
        internal const double FrameTime = 1.0 / 30.0;
        internal static readonly List<GameObject> objects = new List<GameObject>();        // live scene objects, creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static double now, levelStart;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int buildingScene;   // while > 0, Awake/OnEnable wait until the scene is complete (as a scene load does)

        /// <summary>Where Application.persistentDataPath points (created on first use).</summary>
        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".theshadowsun");
        /// <summary>What Application.platform answers.</summary>
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
        /// <summary>URLs passed to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Registers the builder of a level; its index is the registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        /// <summary>Back to an empty world: every object gone (silently), no scenes, time at zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
            foreach (MonoBehaviour b in behaviours) b.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroys.Clear();
            scenes.Clear(); sceneOrder.Clear(); OpenedUrls.Clear();
            Resources.ClearCache();
            now = levelStart = 0; buildingScene = 0;
            Time.frameCount = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Application.loadedLevelName = ""; Application.loadedLevel = -1;
            Platform = RuntimePlatform.WindowsPlayer;
            ResetInputAndGui();
            ResetPhysics();
        }

        /// <summary>Runs frames of 1/30 s until that many seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-6); n > 0; n--) Frame();
        }

        /// <summary>One frame of 1/30 s, in Unity's order.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            now += FrameTime * Time.timeScale;
            BeginInputFrame();
            // Trigger messages come once per frame here, whereas Unity sends them from its
            // fixed-timestep physics updates; this frame loop sends no FixedUpdate.
            PhysicsFrame();
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
                if (Live(b) && !b.started) { b.started = true; Send(b, "Start", null); }
            Broadcast(list, "Update");
            ResumeCoroutines(false);
            Broadcast(list, "LateUpdate");
            BeginGuiFrame();
            // OnGUI is called once per frame here, whereas Unity calls it several times per frame,
            // once for each GUI event such as layout and repaint.
            Broadcast(list, "OnGUI");
            EndGuiFrame();
            ResumeCoroutines(true);
            // Destroys take effect only at the very end, after OnGUI and end-of-frame coroutines,
            // whereas Unity carries them out after the Update loop and before rendering.
            ApplyDestroys();
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

        static void Broadcast(MonoBehaviour[] list, string message)
        {
            foreach (MonoBehaviour b in list) if (b.started && Live(b)) Send(b, message, null);
        }

        // ---- scenes ----

        internal static void LoadLevel(string name)
        {
            Action build;
            // An unknown name throws here, whereas Unity only logs an error and keeps the current
            // level.
            if (!scenes.TryGetValue(name, out build))
                throw new ArgumentException("Level '" + name + "' couldn't be loaded: no scene of that name is registered with EngineHost.RegisterScene.");
            ApplyDestroys();   // what was destroyed earlier in the frame is gone before the next level wakes
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            int index = sceneOrder.IndexOf(name);
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            levelStart = now;
            buildingScene++;
            try { build(); }
            finally { buildingScene--; }
            foreach (MonoBehaviour b in behaviours.ToArray()) Refresh(b);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnLevelWasLoaded", index);
        }

        // ---- messages ----

        /// <summary>The method of that name (any visibility, base classes included) taking 0 or 1 parameter.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message on a script; exceptions are logged and the game goes on. True if it has the method.</summary>
        internal static bool Send(Component target, string message, object arg)
        {
            MonoBehaviour mb = target as MonoBehaviour;
            if (mb == null) return false;
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
            }
            try
            {
                IEnumerator routine = m.Invoke(target, args) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activation.</summary>
        internal static void Refresh(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || buildingScene > 0) return;
            GameObject go = b.gameObject;
            if (!b.destroyed && !b.awoken && go.activeInHierarchy) { b.awoken = true; Send(b, "Awake", null); }
            bool on = !b.destroyed && b.awoken && b.enabled && go.activeInHierarchy;
            if (on != b.onEnabled) { b.onEnabled = on; Send(b, on ? "OnEnable" : "OnDisable", null); }
            if (b is MonoBehaviour && (b.destroyed || !go.activeInHierarchy)) StopCoroutines((MonoBehaviour)b, null);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine up to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); co.stopped = true; return; }
            if (co.stopped) return;
            if (!more)
            {
                co.done = true;
                Coroutine waiter = co.waiter;
                if (waiter != null && !waiter.stopped && Object.Alive(waiter.owner)) Step(waiter);
                return;
            }
            object y = co.routine.Current;
            co.waitFor = y;
            co.yieldFrame = Time.frameCount;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) co.resumeAt = now + w.seconds;
            Coroutine child = y as Coroutine;
            if (child != null && !child.done) child.waiter = co;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.stopped || c.done);
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.done) continue;
                object y = co.waitFor;
                bool due;
                if (endOfFrame || y is WaitForEndOfFrame) due = endOfFrame && y is WaitForEndOfFrame;
                else if (co.yieldFrame >= Time.frameCount) due = false;
                else if (y is WaitForSeconds) due = now >= co.resumeAt - 1e-5;
                else if (y is Coroutine) due = ((Coroutine)y).done;
                else if (y is WWW) due = ((WWW)y).isDone;
                else due = true;
                if (!due) continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; continue; }
                Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName)) co.stopped = true;
        }

        // ---- destroy ----

        static void ApplyDestroys()
        {
            List<KeyValuePair<Object, double>> due = pendingDestroys.FindAll(p => p.Value <= now + 1e-5);
            pendingDestroys.RemoveAll(p => p.Value <= now + 1e-5);
            foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy, for a game object its whole hierarchy.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the Transform component of '" + obj.name + "' is not allowed; destroy the game object."); return; }
            GameObject go = obj as GameObject;
            List<Component> parts = new List<Component>();
            if (go != null) Gather(go, parts);
            else if (obj is Component) parts.Add((Component)obj);
            else { obj.destroyed = true; return; }
            if (go != null) foreach (Component c in parts) c.gameObject.dying = true;
            foreach (Component c in parts)
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable", null); }
                if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
            }
            foreach (Component c in parts)
                if (c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy", null);
            if (go != null)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
            }
        }

        static void Gather(GameObject go, List<Component> parts)
        {
            parts.AddRange(go.components);
            foreach (Transform child in go.transform.children) Gather(child.gameObject, parts);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- Instantiate ----

        /// <summary>Deep copy of a game object hierarchy (or an asset); references into the copy are remapped.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(src, null, map, pairs);
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map, 0);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
            List<Component> all = new List<Component>();
            Gather(root, all);
            foreach (Component c in all) if (c is Transform) { c.gameObject.asset = false; objects.Add(c.gameObject); }
            RefreshTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            go.transform.SetParentRaw(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(c); pairs.Add(copy);
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // Copies the serialised fields (public or [SerializeField]; all fields of engine types) as Unity's clone does.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            if (src is Behaviour) ((Behaviour)dst).enabledValue = ((Behaviour)src).enabledValue;
            foreach (FieldInfo f in SerializedFields(src.GetType(), true))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (v is IList)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) copy.Add(CopyValue(x, map, depth));
                return copy;
            }
            if (t.IsValueType || t == typeof(string) || depth >= 7) return v;
            object inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);   // a [Serializable] class: copied by value
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }

        // Instance fields Unity would serialise, base classes included (above Component/Behaviour/MonoBehaviour).
        internal static List<FieldInfo> SerializedFields(Type type, bool engineInternals)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = engineInternals && t.Namespace == "UnityEngine";
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Namespace == "UnityEngine") return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        /// <summary>
        /// Gives a scene object's unset inspector fields what the Unity editor would: a blank placeholder asset
        /// named after the field for asset types, empty arrays and lists, empty strings.
        /// </summary>
        public static void FillPlaceholders(Component c)
        {
            // Unset asset-type fields get a blank placeholder asset here, whereas in Unity an
            // unassigned object reference stays equal to null.
            foreach (FieldInfo f in SerializedFields(c.GetType(), false))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(c, Activator.CreateInstance(t));
                else if (IsAssetType(t)) f.SetValue(c, Placeholder(t, f.Name));
            }
        }

        static bool IsAssetType(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject)
                && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
        }

        internal static Object Placeholder(Type type, string name)
        {
            Object o = type == typeof(GameObject) ? new GameObject(name, true) : (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
    }
}
