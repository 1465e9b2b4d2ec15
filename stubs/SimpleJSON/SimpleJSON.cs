// Stand-in for SimpleJSON (a JSON parser): the game imports its namespace and uses nothing from it.
// A namespace exists in an assembly only with a type in it: this one holds that type.
namespace SimpleJSON
{
    internal static class NamespaceMarker
    {
    }
}
