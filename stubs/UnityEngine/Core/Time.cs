// Stand-in for Unity's Time: fixed frames of 1/30 s; deltaTime follows timeScale, realtimeSinceStartup
// advances by the unscaled step. No wall clock, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameTime;
            deltaTime = EngineHost.FrameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += EngineHost.FrameTime;
        }
    }
}
