// The game's namespaces that its files import and that no file of the game declares.
// A namespace exists only with a type in it: each holds one internal marker.
namespace LORVAFEN.Utils
{
    internal static class NamespaceMarker
    {
    }
}
