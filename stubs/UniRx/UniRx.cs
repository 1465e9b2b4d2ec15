// Stand-in for UniRx (reactive extensions for Unity): the game imports its namespace and uses nothing from it.
// A namespace exists in an assembly only with a type in it: this one holds that type.
namespace UniRx
{
    internal static class NamespaceMarker
    {
    }
}
