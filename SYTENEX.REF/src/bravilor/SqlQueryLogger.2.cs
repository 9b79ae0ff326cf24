/*
 * Records SQL statements whose measured duration reaches a threshold, writing them to the console
 * and a daily file through a dedicated Serilog logger. The constructor builds that logger only
 * when the options enable it, and it always publishes itself as the static Instance.
 * OpenWithLogging uses Instance to call Attach on each newly opened Database. Attach subscribes
 * OnDatabaseMessage and remembers the database, and Dispose detaches every remembered one before
 * disposing the logger.
 */
using CommonLibrary.Database;
using Serilog;

namespace bravilor
{
    public class SqlQueryLoggerOptions
    {
        public bool Enabled { get; set; } = false;
        /// <summary>
        /// A query is logged when its duration is at least this many milliseconds: with 100, a 99.9
        /// ms query is skipped and a 100.0 ms query is written.
        /// </summary>
        public int SlowQueryThresholdMs { get; set; } = 100;
        public string LogFilePath { get; set; } = "/tmp/sql-queries.log";
    }

    /// <summary>
    /// Subscribes to <see cref="Database.MessageEventHandler"/> and forwards SQL
    /// queries that exceed a configurable duration threshold to Serilog.
    /// </summary>
    public class SqlQueryLogger : IDisposable
    {
        /// <summary>
        /// Each constructor call sets this, even when logging is disabled, so connections attach to
        /// the most recently built instance.
        /// </summary>
        public static SqlQueryLogger Instance { get; private set; }
        
        private readonly List<Database> _attachedDatabases = new List<Database>();
        private readonly ILogger _logger;
        private readonly SqlQueryLoggerOptions _options;
        private bool _disposed;

        public SqlQueryLogger(SqlQueryLoggerOptions options)
        {
            _options = options ?? new SqlQueryLoggerOptions();

            // Output initialization status to console
            Console.WriteLine($"[SqlQueryLogger] Initializing. Enabled: {_options.Enabled}, Threshold: {_options.SlowQueryThresholdMs}ms, Path: {_options.LogFilePath}");

            // When disabled, _logger stays null; Attach then subscribes nothing, so
            // OnDatabaseMessage never runs.
            if (_options.Enabled)
            {

                // Console & file sinks for long-running queries.
                _logger = new LoggerConfiguration()
                    .MinimumLevel.Information()
                    .WriteTo.Console(
                        outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                    .WriteTo.File(
                        path: _options.LogFilePath,
                        outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}",
                        fileSizeLimitBytes: 1073741824, // 1 GB
                        rollOnFileSizeLimit: false,
                        shared: false,
                        rollingInterval: RollingInterval.Day,
                        retainedFileCountLimit: 31)
                    .CreateLogger();

                // With rollOnFileSizeLimit false, a day's file stops taking events once it reaches
                // the size limit, until the next daily file begins; 31 files are kept.
                _logger.Information(
                    "SQL Query Logger started. SlowQueryThreshold: {ThresholdMs}ms, LogFile: {LogFile}",
                    _options.SlowQueryThresholdMs,
                    _options.LogFilePath);
            }

            Instance = this;
        }

        /// <summary>
        /// Begins listening to message events on the given database.
        /// Safe to call multiple times for different databases.
        /// </summary>
        public void Attach(Database database)
        {
            if (!_options.Enabled || database == null) return;

            Console.WriteLine($"[SqlQueryLogger] Attaching to database instance");
            // Attaching the same database twice subscribes and stores it twice, so each slow query
            // is written twice.
            database.MessageEventHandler += OnDatabaseMessage;
            _attachedDatabases.Add(database);
        }

        /// <summary>
        /// Stops listening to message events on the given database.
        /// </summary>
        public void Detach(Database database)
        {
            if (database == null) return;
            database.MessageEventHandler -= OnDatabaseMessage;
            _attachedDatabases.Remove(database);
        }

        private void OnDatabaseMessage(object sender, DatabaseMessageEventArgs e)
        {
            // Only timed messages that carry a duration are considered.
            if (e.MessageType != DatabaseMessageType.StopWatch) return;
            if (e.Duration == null) return;

            var durationMs = e.Duration.Value.TotalMilliseconds;
            if (durationMs < _options.SlowQueryThresholdMs) return;

            var status = e.IsError ? "ERROR" : "OK";
            var rows = e.RowsAffected?.ToString() ?? "N/A";
            var database = e.DatabaseName ?? "Unknown";

            // Errors are logged at Error level with the error text added; both templates log the
            // statement text from e.Message as Query.
            if (e.IsError)
            {
                _logger.Error(
                    "[{DurationMs:F2}ms] [{Status}] DB: {Database} | Rows: {Rows} | {Query} | Error: {ErrorMessage}",
                    durationMs,
                    status,
                    database,
                    rows,
                    e.Message,
                    e.ErrorMessage);
            }
            else
            {
                _logger.Information(
                    "[{DurationMs:F2}ms] [{Status}] DB: {Database} | Rows: {Rows} | {Query}",
                    durationMs,
                    status,
                    database,
                    rows,
                    e.Message);
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            // Loops over a copy because Detach removes entries from the list; _disposed makes
            // later calls do nothing.
            foreach (var db in _attachedDatabases.ToArray())
            {
                Detach(db);
            }
            (_logger as IDisposable)?.Dispose();
            _disposed = true;
        }
    }
}
