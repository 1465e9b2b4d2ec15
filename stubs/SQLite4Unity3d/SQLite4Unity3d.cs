// Stand-in for SQLite4Unity3d: the game's models import this namespace, while sqlite-net-pcl (NuGet,
// namespace SQLite, brought in by a global using) supplies SQLiteConnection and the attributes.
// A namespace exists in an assembly only with a type in it: this one holds that type.
namespace SQLite4Unity3d
{
    internal static class NamespaceMarker
    {
    }
}
