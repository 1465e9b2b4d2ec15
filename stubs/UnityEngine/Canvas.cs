// Stand-in for UnityEngine.Canvas and CanvasGroup (Unity engine): nothing is drawn; a canvas group holds
// its alpha.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float alphaValue = 1f;

        public float alpha
        {
            get { return this.alphaValue; }
            set { this.alphaValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }
}
