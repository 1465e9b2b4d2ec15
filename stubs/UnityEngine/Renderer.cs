// Stand-in for UnityEngine.Renderer and SpriteRenderer (Unity engine): nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
    }
}
