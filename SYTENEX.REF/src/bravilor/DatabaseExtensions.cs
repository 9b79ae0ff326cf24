using CommonLibrary.Database;

namespace bravilor
{
    public static class DatabaseExtensions
    {
        /// <summary>
        /// Opens the database connection and attaches the SQL query logger if enabled.
        /// </summary>
        public static void OpenWithLogging(this CommonLibrary.Database.Database database, string connectionString)
        {
            database.Open(connectionString, false);
            SqlQueryLogger.Instance?.Attach(database);
        }
    }
}
