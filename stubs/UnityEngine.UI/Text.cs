// Stand-in for UnityEngine.UI.Text (Unity UI): holds its string (empty at first), alignment and best-fit
// maximum size; its text generator reports the string's lines.
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string textValue = "";
        private TextAnchor alignmentValue = TextAnchor.UpperLeft;
        private int resizeTextMaxSizeValue = 40;
        [NonSerialized]
        private TextGenerator generator;

        public string text
        {
            get { return this.textValue; }
            set { this.textValue = value ?? ""; }
        }

        public TextAnchor alignment
        {
            get { return this.alignmentValue; }
            set { this.alignmentValue = value; }
        }

        public int resizeTextMaxSize
        {
            get { return this.resizeTextMaxSizeValue; }
            set { this.resizeTextMaxSizeValue = value; }
        }

        public TextGenerator cachedTextGenerator
        {
            get
            {
                if (this.generator == null)
                {
                    this.generator = new TextGenerator(() => this.textValue);
                }
                return this.generator;
            }
        }
    }
}
