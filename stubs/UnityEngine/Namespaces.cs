// Stand-in for the Unity engine namespaces UnityEngine.Rendering and UnityEngine.Serialization: the game
// imports them and uses nothing from them. A namespace exists in an assembly only with a type in it: each
// holds one internal marker.
namespace UnityEngine.Rendering
{
    internal static class UnityRenderingNamespaceMarker
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class UnitySerializationNamespaceMarker
    {
    }
}
