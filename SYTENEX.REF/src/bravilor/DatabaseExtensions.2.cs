/*
 * Opens a database and then attaches the shared query logger when one exists.
 */
using CommonLibrary.Database;

namespace bravilor;

public static class DatabaseExtensions
{
    public static void OpenWithLogging(this Database database, string connectionString)
    {
        database.Open(connectionString);
        SqlQueryLogger.Instance?.Attach(database);
    }
}
