// Stand-in for UnityEngine.TextGenerator, UILineInfo, UIVertex and TextAnchor (Unity engine): no text is
// laid out, so a text's lines are the lines of its string split at '\n'.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class TextGenerator
    {
        private readonly System.Func<string> textSource;

        /// <summary>
        /// Only the engine builds one in this stub; Unity's TextGenerator has public constructors.
        /// </summary>
        internal TextGenerator(System.Func<string> textSource)
        {
            this.textSource = textSource;
        }

        public IList<UILineInfo> lines
        {
            get
            {
                string text = this.textSource() ?? "";
                List<UILineInfo> result = new List<UILineInfo>();
                result.Add(new UILineInfo { startCharIdx = 0 });
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == '\n' && i + 1 < text.Length)
                    {
                        result.Add(new UILineInfo { startCharIdx = i + 1 });
                    }
                }
                return result;
            }
        }
    }
}
