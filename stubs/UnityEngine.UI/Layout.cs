// Stand-in for UnityEngine.UI's layout types (Unity UI): layout groups and elements hold their values;
// nothing is laid out, so ForceRebuildLayoutImmediate does nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class LayoutElement : UIBehaviour
    {
        private float preferredWidthValue = -1f;
        private float preferredHeightValue = -1f;

        public float preferredWidth
        {
            get { return this.preferredWidthValue; }
            set { this.preferredWidthValue = value; }
        }

        public float preferredHeight
        {
            get { return this.preferredHeightValue; }
            set { this.preferredHeightValue = value; }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// No-op here; Unity recalculates this layout at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
