// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): holds its reference resolution and match value.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only the two values are stored here; nothing is scaled, unlike Unity, where they set the
    /// canvas's scale factor.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        private Vector2 referenceResolutionValue = new Vector2(800f, 600f);
        private float matchWidthOrHeightValue;

        public Vector2 referenceResolution
        {
            get { return this.referenceResolutionValue; }
            set { this.referenceResolutionValue = value; }
        }

        public float matchWidthOrHeight
        {
            get { return this.matchWidthOrHeightValue; }
            set { this.matchWidthOrHeightValue = value; }
        }
    }
}
