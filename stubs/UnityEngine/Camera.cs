// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera looking down the z axis; viewport
// points are worked out from its position, orthographicSize and the screen's aspect.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float orthographicSizeValue = 5f;

        public float orthographicSize
        {
            get { return this.orthographicSizeValue; }
            set { this.orthographicSizeValue = value; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = this.transform.position;
            float height = 2f * this.orthographicSizeValue;
            float width = height * Screen.width / (float)Screen.height;
            return new Vector3(
                (position.x - eye.x) / width + 0.5f,
                (position.y - eye.y) / height + 0.5f,
                position.z - eye.z);
        }
    }
}
