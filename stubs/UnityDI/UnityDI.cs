// Stand-in for UnityDI (a dependency-injection library): the game imports its namespace and uses nothing
// from it. A namespace exists in an assembly only with a type in it: this one holds that type.
namespace UnityDI
{
    internal static class NamespaceMarker
    {
    }
}
