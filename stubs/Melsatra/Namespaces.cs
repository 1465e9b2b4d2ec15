// Stand-in for the Melsatra framework's namespaces that the game imports and uses nothing from.
// A namespace exists in an assembly only with a type in it: each holds one internal marker.
namespace Melsatra.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace Melsatra.Context
{
    internal static class NamespaceMarker
    {
    }
}

namespace Melsatra.TimeManagementService
{
    internal static class NamespaceMarker
    {
    }
}

namespace Melsatra.FacebookService
{
    internal static class NamespaceMarker
    {
    }
}

namespace Melsatra.IapService
{
    internal static class NamespaceMarker
    {
    }
}
