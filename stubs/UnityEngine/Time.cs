// Stand-in for UnityEngine.Time (Unity engine): a fixed step of 1/60 s per frame, advanced by
// EnginePlayer.RunFrame. deltaTime and time are scaled by timeScale; realtimeSinceStartup and
// unscaledDeltaTime are not (they follow the frames too, not the wall clock).
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;

        internal static int frame;
        internal static double scaledTime;
        internal static double unscaledTime;
        private static float scale = 1f;

        public static float deltaTime
        {
            get { return Step * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Step; }
        }

        public static float time
        {
            get { return (float)scaledTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTime; }
        }

        public static int frameCount
        {
            get { return frame; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frame++;
            scaledTime += Step * scale;
            unscaledTime += Step;
        }

        internal static void Reset()
        {
            frame = 0;
            scaledTime = 0;
            unscaledTime = 0;
            scale = 1f;
        }
    }
}
