// Stand-in for UnityEngine.UI.ScrollRect (Unity UI; the game subclasses it): holds its content, scroll
// position (0..1 on each axis, top-left at first) and velocity; nothing scrolls by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private RectTransform contentValue;
        private Vector2 normalizedPositionValue = new Vector2(0f, 1f);
        private Vector2 velocityValue;

        public RectTransform content
        {
            get { return this.contentValue; }
            set { this.contentValue = value; }
        }

        /// <summary>
        /// Stored as given; unlike Unity's ScrollRect, setting it moves no content and reading it
        /// ignores where the content is.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return this.normalizedPositionValue; }
            set { this.normalizedPositionValue = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return this.normalizedPositionValue.x; }
            set { this.normalizedPositionValue = new Vector2(value, this.normalizedPositionValue.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return this.normalizedPositionValue.y; }
            set { this.normalizedPositionValue = new Vector2(this.normalizedPositionValue.x, value); }
        }

        public Vector2 velocity
        {
            get { return this.velocityValue; }
            set { this.velocityValue = value; }
        }

        public void StopMovement()
        {
            this.velocityValue = new Vector2(0f, 0f);
        }
    }
}
