// Stand-in for UnityEngine.UI.Image (Unity UI): holds its sprite and fill amount. The sprites are blank, so
// SetNativeSize changes nothing and the preferred width is 0.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite spriteValue;
        private float fillAmountValue = 1f;

        public Sprite sprite
        {
            get { return this.spriteValue; }
            set { this.spriteValue = value; }
        }

        public float fillAmount
        {
            get { return this.fillAmountValue; }
            set { this.fillAmountValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public float pixelsPerUnit
        {
            get { return 1f; }
        }

        public float preferredWidth
        {
            get { return 0f; }
        }

        public void SetNativeSize()
        {
        }
    }
}
