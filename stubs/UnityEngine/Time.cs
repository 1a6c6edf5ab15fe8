// Stand-in for UnityEngine.Time (Unity engine, absent here): the simulated clock that PlayerLoop.Frame advances.
// realtimeSinceStartup advances by the unscaled frame time too, so runs are deterministic.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float delta)
        {
            deltaTime = delta * timeScale;
            time += deltaTime;
            realtimeSinceStartup += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
