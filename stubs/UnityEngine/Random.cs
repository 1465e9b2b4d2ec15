// Stand-in for UnityEngine.Random (Unity engine): Range(int, int) excludes the maximum, Range(float, float)
// includes it; value lies in [0, 1]. As in Unity, it gets a new seed at each start (and at EnginePlayer.Reset).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive >= maxExclusive)
            {
                return minInclusive;
            }
            return generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        internal static void Reset()
        {
            generator = new System.Random();
        }
    }
}
