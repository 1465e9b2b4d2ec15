// Stand-in for UnityEngine.GUI, GUISkin, GUIStyle and GUIStyleState (Unity engine): the immediate-mode debug
// GUI draws nothing; buttons are never pressed and text fields keep their text.
namespace UnityEngine
{
    public static class GUI
    {
        private static GUISkin skinValue;

        public static GUISkin skin
        {
            get
            {
                if ((object)skinValue == null)
                {
                    skinValue = new GUISkin();
                }
                return skinValue;
            }
            set
            {
                skinValue = value;
            }
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return false;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            return text;
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            return text;
        }
    }

    public class GUISkin : Object
    {
        /// <summary>
        /// Any name gives a fresh blank style here, so changes made to it are not kept. Unity
        /// returns the skin's own style of that name, or null when there is none.
        /// </summary>
        public GUIStyle FindStyle(string styleName)
        {
            return new GUIStyle();
        }
    }

    public class GUIStyle
    {
        private GUIStyleState normalValue = new GUIStyleState();
        private int fontSizeValue;

        public GUIStyleState normal
        {
            get { return this.normalValue; }
            set { this.normalValue = value; }
        }

        public int fontSize
        {
            get { return this.fontSizeValue; }
            set { this.fontSizeValue = value; }
        }
    }

    public class GUIStyleState
    {
        private Color textColorValue = Color.black;

        public Color textColor
        {
            get { return this.textColorValue; }
            set { this.textColorValue = value; }
        }
    }
}
