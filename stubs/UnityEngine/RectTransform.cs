// Stand-in for UnityEngine.RectTransform (Unity engine): every GameObject here carries one (so UI code
// finds it through transform, GetComponent<RectTransform>() or a cast). Values are plain: anchoredPosition
// is the x and y of localPosition, rect is sizeDelta around the pivot; anchors are not modelled.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        private Vector2 offsetMinValue = new Vector2(0f, 0f);
        private Vector2 offsetMaxValue = new Vector2(0f, 0f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get
            {
                return new Vector2(this.localPositionValue.x, this.localPositionValue.y);
            }
            set
            {
                this.localPositionValue = new Vector3(value.x, value.y, this.localPositionValue.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return this.sizeDeltaValue; }
            set { this.sizeDeltaValue = value; }
        }

        public Vector2 pivot
        {
            get { return this.pivotValue; }
            set { this.pivotValue = value; }
        }

        public Vector2 offsetMin
        {
            get { return this.offsetMinValue; }
            set { this.offsetMinValue = value; }
        }

        public Vector2 offsetMax
        {
            get { return this.offsetMaxValue; }
            set { this.offsetMaxValue = value; }
        }

        public Rect rect
        {
            get
            {
                float w = this.sizeDeltaValue.x;
                float h = this.sizeDeltaValue.y;
                return new Rect(-this.pivotValue.x * w, -this.pivotValue.y * h, w, h);
            }
        }

        internal void CopyRectValues(RectTransform other)
        {
            this.sizeDeltaValue = other.sizeDeltaValue;
            this.pivotValue = other.pivotValue;
            this.offsetMinValue = other.offsetMinValue;
            this.offsetMaxValue = other.offsetMaxValue;
        }
    }
}
