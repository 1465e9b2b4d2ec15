// Stand-in for UnityEngine.Screen (Unity engine): a portrait phone screen of 750 x 1334 pixels unless the
// host or a test sets another with SetResolution.
namespace UnityEngine
{
    public static class Screen
    {
        private const int DefaultWidth = 750;
        private const int DefaultHeight = 1334;

        private static int widthValue = DefaultWidth;
        private static int heightValue = DefaultHeight;

        public static int width
        {
            get { return widthValue; }
        }

        public static int height
        {
            get { return heightValue; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            widthValue = width;
            heightValue = height;
        }

        internal static void Reset()
        {
            widthValue = DefaultWidth;
            heightValue = DefaultHeight;
        }
    }
}
