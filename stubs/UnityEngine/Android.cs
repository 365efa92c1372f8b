// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass. There is no Java VM here: calls are recorded
// (EngineHost.PlatformCalls) and answer defaults: a Java object answer is another such stand-in, so call chains
// don't break; numbers are 0. AndroidJavaRunnable is the delegate a Java Runnable wraps.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        internal AndroidJavaObject(string javaName) { this.javaName = javaName; }

        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public void Call(string methodName, params object[] args) { EngineHost.PlatformCalls.Add(javaName + "." + methodName); }
        /// <summary>
        /// Frees nothing, unlike Unity, which releases the Java reference.
        /// </summary>
        public void Dispose() { }

        T Answer<T>(string member)
        {
            EngineHost.PlatformCalls.Add(javaName + "." + member);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + member) : default(T);
        }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
