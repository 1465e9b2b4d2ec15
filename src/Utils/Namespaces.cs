// The game's namespaces that its files import and that no file of the game declares.
// A namespace exists only with a type in it: each holds one internal marker.
namespace LORVAFEN.Utils
{
    /// <summary>
    /// Static and empty, the class can't be instantiated and adds no behaviour; internal limits it
    /// to this assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Core
{
    /// <summary>
    /// Reusing the name NamespaceMarker is legal because each full name differs, for example
    /// LORVAFEN.Core.NamespaceMarker and LORVAFEN.Utils.NamespaceMarker.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Core.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.UI.Service
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Windows
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Utility
{
    /// <summary>
    /// LORVAFEN.Utility, LORVAFEN.Util and LORVAFEN.Utils are three separate namespaces; a using
    /// directive for one brings in none of the others.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Util
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.WorldGen
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Vo
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.UI.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.UI.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Service.DependencyInject
{
    /// <summary>
    /// LORVAFEN.Service.DependencyInject is a separate namespace from LORVAFEN.Services despite the
    /// similar name; each needs its own using directive.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace LORVAFEN.Config
{
    internal static class NamespaceMarker
    {
    }
}
