// Stand-in for UnityEngine.Rect (Unity engine): a plain rectangle value.
namespace UnityEngine
{
    /// <summary>
    /// Holds a rectangle as corner x, y and size; setting center moves the corner and keeps the
    /// size.
    /// </summary>
    public struct Rect
    {
        private float xValue;
        private float yValue;
        private float widthValue;
        private float heightValue;

        public Rect(float x, float y, float width, float height)
        {
            this.xValue = x;
            this.yValue = y;
            this.widthValue = width;
            this.heightValue = height;
        }

        public float x
        {
            get { return this.xValue; }
            set { this.xValue = value; }
        }

        public float y
        {
            get { return this.yValue; }
            set { this.yValue = value; }
        }

        public float width
        {
            get { return this.widthValue; }
            set { this.widthValue = value; }
        }

        public float height
        {
            get { return this.heightValue; }
            set { this.heightValue = value; }
        }

        public Vector2 center
        {
            get
            {
                return new Vector2(this.xValue + this.widthValue / 2f, this.yValue + this.heightValue / 2f);
            }
            set
            {
                this.xValue = value.x - this.widthValue / 2f;
                this.yValue = value.y - this.heightValue / 2f;
            }
        }
    }
}
