using CommonLibrary.Database;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Events;

namespace bravilor;

/// <summary>
/// Configuration options for SQL query logging
/// </summary>
public class SqlQueryLoggerOptions
{
    /// <summary>
    /// Whether SQL query logging is enabled
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// Threshold in milliseconds - queries slower than this will be logged
    /// Set to 0 to log all queries (not recommended for production)
    /// </summary>
    public int SlowQueryThresholdMs { get; set; } = 100;

    /// <summary>
    /// Path to the log file for SQL queries
    /// </summary>
    public string LogFilePath { get; set; } = "/tmp/sql-queries.log";
}

/// <summary>
/// SQL Query Logger that logs slow queries to a separate file
/// </summary>
public class SqlQueryLogger : IDisposable
{
    private readonly Serilog.ILogger _logger;
    private readonly SqlQueryLoggerOptions _options;
    private readonly List<Database> _attachedDatabases = new();
    private bool _disposed;

    public static SqlQueryLogger? Instance { get; private set; }

    public SqlQueryLogger(SqlQueryLoggerOptions options)
    {
        _options = options ?? new SqlQueryLoggerOptions();
        Console.WriteLine($"[SqlQueryLogger] Initializing. Enabled: {_options.Enabled}, Threshold: {_options.SlowQueryThresholdMs}ms, Path: {_options.LogFilePath}");

        if (_options.Enabled)
        {
            _logger = new LoggerConfiguration()
                .MinimumLevel.Information()
                .WriteTo.Console(
                    outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .WriteTo.File(
                    _options.LogFilePath,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}",
                    fileSizeLimitBytes: 1024 * 1024 * 1024, // 1GB max file size
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: 31) // Keep 31 days of logs
                .CreateLogger();

            _logger.Information("SQL Query Logger started. SlowQueryThreshold: {ThresholdMs}ms, LogFile: {LogFile}",
                _options.SlowQueryThresholdMs, _options.LogFilePath);
        }

        Instance = this;
    }

    /// <summary>
    /// Attach the query logger to a Database instance
    /// </summary>
    public void Attach(Database database)
    {
        if (!_options.Enabled || database == null)
        {
            return;
        }

        Console.WriteLine("[SqlQueryLogger] Attaching to database instance");
        database.MessageEventHandler += OnDatabaseMessage;
        _attachedDatabases.Add(database);
    }

    /// <summary>
    /// Detach the query logger from a Database instance
    /// </summary>
    public void Detach(Database database)
    {
        if (database == null)
        {
            return;
        }

        database.MessageEventHandler -= OnDatabaseMessage;
        _attachedDatabases.Remove(database);
    }

    private void OnDatabaseMessage(object sender, DatabaseMessageEventArgs e)
    {
        // Only log query messages with duration
        if (e.MessageType != DatabaseMessageType.SqlStatement || !e.Duration.HasValue)
        {
            return;
        }

        var durationMs = e.Duration.Value.TotalMilliseconds;

        // Only log queries that exceed the threshold
        if (durationMs < _options.SlowQueryThresholdMs)
        {
            return;
        }

        var status = e.IsError ? "ERROR" : "OK";
        var rows = e.RowsAffected?.ToString() ?? "N/A";
        var dbName = e.DatabaseName ?? "Unknown";

        if (e.IsError)
        {
            _logger.Error(
                "[{DurationMs:F2}ms] [{Status}] DB: {Database} | Rows: {Rows} | {Query} | Error: {ErrorMessage}",
                durationMs, status, dbName, rows, e.Message, e.ErrorMessage);
        }
        else
        {
            _logger.Information(
                "[{DurationMs:F2}ms] [{Status}] DB: {Database} | Rows: {Rows} | {Query}",
                durationMs, status, dbName, rows, e.Message);
        }
    }

    public void Dispose()
    {
        if (_disposed) return;

        foreach (var db in _attachedDatabases.ToArray())
        {
            Detach(db);
        }

        (_logger as IDisposable)?.Dispose();
        _disposed = true;
    }
}
