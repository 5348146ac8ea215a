/*
 * Contract for platform code that supplies a sqlite-net SQLiteConnection.
 */
namespace Briletec.DependencyServices
{
    public interface IDataManager
    {
        SQLite.SQLiteConnection GetConnection();
    }
}
