// Stand-in for UnityEngine.Time: game time, which the engine loop moves on by one fixed step a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// A fixed 0.05 s, unlike Unity, where each frame's time varies.
        /// </summary>
        public static float deltaTime
        {
            get { return EngineLoop.FrameTime; }
        }
    }
}
