// Stand-in for the Unity engine: Time (a fixed 1/30 s frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The scaled length of this frame.</summary>
        public static float deltaTime { get { return (float)(EngineHost.FrameTime * timeScale); } }
        public static float time { get { return (float)EngineHost.now; } }
        public static float timeSinceLevelLoad { get { return (float)(EngineHost.now - EngineHost.levelStart); } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
