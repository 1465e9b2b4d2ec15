// Stand-in for Melsatra.Data (the maker's framework): the SQLite service as the game sees it.
namespace Melsatra.Data
{
    public interface ISQLiteDatabaseService
    {
        bool IsConnected { get; }

        SQLiteConnection Connection { get; }

        void Init(string userDbName, string appDbName);

        void Commit();

        void Disconnect();
    }
}
