// Stand-in for UnityEngine.Sprite (Unity engine): the art is not here; a sprite is a blank named asset
// (from a placeholder field or Resources.Load).
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Vector2 pivot
        {
            get { return new Vector2(0f, 0f); }
        }
    }
}
