// Stand-in for ModestTree (Zenject's helpers): the game imports its namespace and uses nothing from it.
// A namespace exists in an assembly only with a type in it: this one holds that type.
namespace ModestTree
{
    internal static class NamespaceMarker
    {
    }
}
