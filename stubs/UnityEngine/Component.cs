// Stand-in for the Unity engine: Component (shortcuts), Behaviour (enabled), MonoBehaviour (coroutines)
// and the yield instructions.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }

        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public Collider collider { get { return gameObject.collider; } }
        public Light light { get { return gameObject.light; } }
        public GUIText guiText { get { return gameObject.guiText; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        internal bool awoken, onEnabled, started;

        /// <summary>Enabled behaviours get Update/OnGUI; switching sends OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set { if (enabledValue == value) return; enabledValue = value; if (gameObject != null) EngineHost.Refresh(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        /// <summary>Runs the routine at once up to its first yield; the engine resumes it later.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return EngineHost.StartCoroutine(this, m.Invoke(this, args) as IEnumerator, methodName);
        }
        /// <summary>Stops the coroutines of this behaviour started by that method name.</summary>
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it finishes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitFor;        // what the routine last yielded
        internal double resumeAt;       // game time for WaitForSeconds
        internal int yieldFrame;        // frame of the last yield: resume no earlier than the next frame
        internal bool done, stopped;
        internal Coroutine waiter;      // the coroutine that yielded this one
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
