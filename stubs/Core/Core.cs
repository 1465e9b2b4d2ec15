// Stand-in for a Core utility library: the game imports its namespace and uses nothing from it.
// A namespace exists in an assembly only with a type in it: this one holds that type.
namespace Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Core.Util
{
    internal static class NamespaceMarker
    {
    }
}
