// Stand-in for the Unity engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool asset;        // a prefab (or a clone being built): never active, not in the scene
        internal bool keepOnLoad;   // DontDestroyOnLoad
        internal bool dying;        // being destroyed: no longer active
        Transform transformValue;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transformValue = new Transform();
            Attach(transformValue);
            if (!asset) EngineHost.objects.Add(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, where setting a tag that is
        /// not defined in the project throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which only allows layers in the
        /// range 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (asset || dying || destroyed || !activeSelfValue) return false;
                Transform p = transformValue.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Activates or deactivates; Awake/OnEnable/OnDisable follow, coroutines stop on deactivation.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            EngineHost.RefreshTree(this);
        }

        /// <summary>Finds an active object by name, by "a/b" path or by "/root/child" path.</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.name != parts[0] || (rooted && go.transform.parent != null)) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            // A tag that is not defined simply gives an empty array in this stub, unlike Unity,
            // which throws for an undefined tag.
            foreach (GameObject go in EngineHost.objects) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        /// <summary>Adds a component (and those it requires); Awake/OnEnable run at once when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added in this stub, unlike
            // Unity, which also adds the second and third types an attribute can name.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            EngineHost.Refresh(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) EngineHost.behaviours.Add((MonoBehaviour)c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type) { return Collect(type, false, false); }
        public T[] GetComponents<T>() { return (T[])(object)Collect(typeof(T), false, false); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = Collect(type, true, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return (T[])(object)Collect(typeof(T), true, false); }

        // Components of the type on this object (and, depth first, its children), as an array of that type.
        Component[] Collect(Type type, bool children, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, children, includeInactive, found);
            Component[] result = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), found.Count);
            found.CopyTo(result);
            return result;
        }

        void Collect(Type type, bool children, bool includeInactive, List<Component> found)
        {
            if (children && !includeInactive && !activeInHierarchy && !asset) return;
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            if (children)
                foreach (Transform child in transformValue.children) child.gameObject.Collect(type, true, includeInactive, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the named method (any visibility) on every script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) received |= EngineHost.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public Light light { get { return GetComponent(typeof(Light)) as Light; } }
        public GUIText guiText { get { return GetComponent(typeof(GUIText)) as GUIText; } }
        public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
        public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
    }
}
