using System.Reflection;

using Microsoft.Extensions.Configuration;

using WELSAVAN.Core.ServiceDefaults.Configuration;

namespace WELSAVAN.Core.ServiceDefaults;

/// <summary>
/// Builds the log file path and resolves the `AddWelsavanServiceDefaults` settings from configuration,
/// applying the explicit overrides declared in `WelsavanServiceOptions`.
/// </summary>
internal sealed class WelsavanResolvedSettings
{
	/// <summary>
	/// Default retention for rolled log files, used when
	/// <c>Serilog:RetainedFileCountLimit</c> is absent or not a positive number.
	/// </summary>
	public const int DefaultRetainedFileCountLimit = 14;

    /// <summary>
    /// Reserved names for the built-in labels. They are matched case-insensitively, so an extra or
    /// configured label with any of these names is dropped.
    /// </summary>
    private static readonly string[] FixedLokiLabels =
        ["service_name", "project", "machine_name", "environment", "version"];

    /// <summary>
    /// Identifies the logging service in logs and payloads.
    /// </summary>
    public required WelsavanServiceInfo Info { get; init; }

    /// <summary>
    /// Log file path for the file sink and the startup fault logger.
    /// </summary>
    public required string LogFilePath { get; init; }

    /// <summary>
    /// Maximum number of rolled log files retained on disk. Equals
    /// <c>Serilog:RetainedFileCountLimit</c> when set to a positive number,
    /// otherwise <see cref="DefaultRetainedFileCountLimit"/>.
    /// </summary>
    public required int RetainedFileCountLimit { get; init; }

    /// <summary>
    /// Whether the Grafana Loki sink is active: an endpoint is resolved
    /// and <c>Serilog:EnableLoki</c> is not an explicit <c>false</c>.
    /// </summary>
    public required bool LokiEnabled { get; init; }

    /// <summary>
    /// Null when Serilog:LokiUrl is blank. Whenever LokiEnabled is true, this is non-null.
    /// </summary>
    public string? LokiUrl { get; init; }

    public string? LokiLogin { get; init; }

    /// <summary>
    /// Unlike the URL and login, this is kept as configured, so a whitespace-only password is
    /// passed through.
    /// </summary>
    public string? LokiPassword { get; init; }

    /// <summary>
    /// Order: the five fixed labels, then the optional app label, then extra labels from code, then
    /// configured labels. Each key appears at most once, compared case-insensitively.
    /// </summary>
    public required IReadOnlyList<KeyValuePair<string, string>> LokiLabels { get; init; }

    /// <summary>
    /// Windows SCM service name passed to <c>AddWindowsService</c>; <c>null</c> skips
    /// Windows service registration.
    /// </summary>
    public string? WindowsServiceName { get; init; }

    /// <summary>
    /// Throws InvalidOperationException when no project can be found. StartedAtUtc is captured
    /// here, at configuration time, not when the host starts.
    /// </summary>
    public static WelsavanResolvedSettings Resolve(
        IConfiguration config,
        WelsavanServiceOptions options,
        string environmentName)
    {
        var project = ResolveProject(config, options);
        var (version, commit) = ResolveVersion(options.EntryAssembly ?? Assembly.GetEntryAssembly());

        var info = new WelsavanServiceInfo(
            options.ServiceName,
            project,
            environmentName,
            Environment.MachineName,
            version,
            commit,
            DateTimeOffset.UtcNow);

        var lokiUrl = NonBlank(config["Serilog:LokiUrl"]);
        // Only a value that parses as false (for example "false" or "False") disables Loki. A
        // missing or unparsable value leaves Loki on whenever a URL is set.
        var lokiDisabled = bool.TryParse(config["Serilog:EnableLoki"], out var enableLoki) && !enableLoki;

        return new WelsavanResolvedSettings
        {
            Info = info,
            LogFilePath = ResolveLogFilePath(config, options.ServiceName),
            RetainedFileCountLimit = ResolveRetainedFileCountLimit(config),
            LokiEnabled = lokiUrl is not null && !lokiDisabled,
            LokiUrl = lokiUrl,
            LokiLogin = NonBlank(config["Serilog:LokiCredentials:Login"]),
            LokiPassword = config["Serilog:LokiCredentials:Password"],
            LokiLabels = BuildLokiLabels(config, options, info),
            WindowsServiceName = options.RegisterWindowsService
                ? options.WindowsServiceName ?? options.ServiceName
                : null,
        };
    }

    /// <summary>
    /// Returns the first configured log path that holds no <c>${...}</c> token, or
    /// <c>logs/{serviceName}-.log</c>; relative paths are taken from the application folder.
    /// </summary>
    internal static string ResolveLogFilePath(IConfiguration config, string serviceName) =>
        Path.GetFullPath(
            new[] { config["Serilog:LogPath"], config["Serilog:LogFilePath"] }
                .Select(NonBlank)
                .FirstOrDefault(p => p is not null && !PlaceholderExpander.HasTokens(p))
            ?? Path.Combine("logs", serviceName + "-.log"),
            AppContext.BaseDirectory);

    /// <summary>
    /// Values such as "0", "-3" or "abc" all fall back to 14.
    /// </summary>
    internal static int ResolveRetainedFileCountLimit(IConfiguration config) =>
        int.TryParse(config["Serilog:RetainedFileCountLimit"], out var limit) && limit > 0
            ? limit
            : DefaultRetainedFileCountLimit;

    private static string ResolveProject(IConfiguration config, WelsavanServiceOptions options)
    {
        // Key match is case-insensitive, so both "Project" and "project" under Serilog:LokiLabels
        // count.
        var labelProject = config.GetSection("Serilog:LokiLabels").GetChildren()
            .FirstOrDefault(c => string.Equals(c.Key, "project", StringComparison.OrdinalIgnoreCase))
            ?.Value;

        // Precedence runs Service:Project, then the project label, then the code option. Blank
        // values are skipped, not taken as a project.
        return NonBlank(config["Service:Project"])
            ?? NonBlank(labelProject)
            ?? NonBlank(options.Project)
            ?? throw new InvalidOperationException(
                $"No project configured for service '{options.ServiceName}'. " +
                "Set 'Service:Project' in appsettings.json (or 'Serilog:LokiLabels:Project'), " +
                "or WelsavanServiceOptions.Project in code.");
    }

    /// <summary>
    /// Splits the informational version at <c>+</c> into version and commit; falls back to the
    /// assembly version (or <c>0.0.0</c>) with an <c>unknown</c> commit.
    /// </summary>
    internal static (string Version, string Commit) ResolveVersion(Assembly? assembly)
    {
        var informational = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()
            ?.InformationalVersion;

        if (!string.IsNullOrWhiteSpace(informational))
        {
            // "1.4.2+abc123" gives ("1.4.2", "abc123"), and "1.4.2+" gives ("1.4.2", "unknown").
            // Only the first '+' splits.
            var plus = informational.IndexOf('+');
            if (plus < 0)
                return (informational, "unknown");

            var commit = informational.Substring(plus + 1);
            return (informational.Substring(0, plus), commit.Length > 0 ? commit : "unknown");
        }

        // A null assembly, or one with no version, yields "0.0.0".
        var version = assembly?.GetName().Version?.ToString() ?? "0.0.0";
        return (version, "unknown");
    }

    private static List<KeyValuePair<string, string>> BuildLokiLabels(
        IConfiguration config,
        WelsavanServiceOptions options,
        WelsavanServiceInfo info)
    {
        var labels = new List<KeyValuePair<string, string>>
        {
            new("service_name", info.ServiceName),
            new("project", info.Project),
            new("machine_name", info.MachineName),
            new("environment", info.Environment),
            new("version", info.Version),
        };

        // Fixed labels always win; later duplicates are ignored.
        var used = new HashSet<string>(FixedLokiLabels, StringComparer.OrdinalIgnoreCase);

        // Added before extras so it claims the "app" key ahead of any extra or configured label.
        var appLabel = NonBlank(options.LegacyAppLabel);
        if (appLabel is not null)
        {
            labels.Add(new("app", appLabel));
            used.Add("app");
        }

        var configured = config.GetSection("Serilog:LokiLabels").GetChildren()
            .Select(c => new KeyValuePair<string, string>(c.Key, c.Value ?? ""));

        // Code extras come before configured labels, so on a key clash the code value wins.
        // Entries with a blank key or value are skipped. A false result from used.Add marks a
        // duplicate.
        foreach (var (key, value) in options.ExtraLokiLabels.Concat(configured))
        {
            if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value) && used.Add(key))
                labels.Add(new(key, value));
        }

        return labels;
    }

    private static string? NonBlank(string? value) =>
        string.IsNullOrWhiteSpace(value) ? null : value;
}

/// <summary>
/// Immutable service identity, registered as a singleton. Only Resolve constructs it, since the
/// constructor is internal.
/// </summary>
public sealed class WelsavanServiceInfo
{
    internal WelsavanServiceInfo(
        string serviceName,
        string project,
        string environment,
        string machineName,
        string version,
        string commit,
        DateTimeOffset startedAtUtc)
    {
        ServiceName = serviceName;
        Project = project;
        Environment = environment;
        MachineName = machineName;
        Version = version;
        Commit = commit;
        StartedAtUtc = startedAtUtc;
    }

    public string ServiceName { get; }
    public string Project { get; }
    public string Environment { get; }
    public string MachineName { get; }
    public string Version { get; }
    public string Commit { get; }
    public DateTimeOffset StartedAtUtc { get; }
}
