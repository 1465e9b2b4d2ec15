// Stand-in for Melsatra.Data (the maker's framework): Create() and Save() of a model, written through
// the connection of the SQLite service that is connected.
namespace Melsatra.Data
{
    public static class DataAccessObjectExtensions
    {
        /// <summary>Inserts a new row; an [AutoIncrement] key is filled back into the object.</summary>
        public static void Create(this IDataAccessObject o)
        {
            SQLiteDatabaseService.Current.Connection.Insert(o);
        }

        /// <summary>Writes the row back, inserting it when it is not there yet; with no database open, nothing.</summary>
        public static void Save(this IDataAccessObject o)
        {
            SQLiteConnection connection = SQLiteDatabaseService.Current?.Connection;
            if (connection != null && connection.Update(o) == 0)
            {
                connection.Insert(o);
            }
        }
    }
}

namespace Melsatra
{
    // Two game files call Save() with only "using Melsatra;".
    public static class DataAccessObjectExtensions
    {
        public static void Create<T>(this T o) where T : Melsatra.Data.IDataAccessObject
        {
            Melsatra.Data.DataAccessObjectExtensions.Create(o);
        }

        public static void Save<T>(this T o) where T : Melsatra.Data.IDataAccessObject
        {
            Melsatra.Data.DataAccessObjectExtensions.Save(o);
        }
    }
}
