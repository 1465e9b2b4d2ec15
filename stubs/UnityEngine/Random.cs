// Stand-in for UnityEngine.Random (Unity engine): Range(int, int) excludes the maximum, Range(float, float)
// includes it; value lies in [0, 1]. EnginePlayer.Reset reseeds it with a fixed seed so tests repeat.
namespace UnityEngine
{
    public static class Random
    {
        private const int ResetSeed = 12345;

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
            generator = new System.Random(ResetSeed);
        }
    }
}
