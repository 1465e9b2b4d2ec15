// Stand-in for Melsatra.Data (the maker's framework): the marker interface of every SQLite model.
namespace Melsatra.Data
{
    public interface IDataAccessObject
    {
    }
}
