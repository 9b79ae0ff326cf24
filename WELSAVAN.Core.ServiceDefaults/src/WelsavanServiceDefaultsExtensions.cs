using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Primitives;

using WELSAVAN.Core.ServiceDefaults.Configuration;
using WELSAVAN.Core.ServiceDefaults.Hosting;
using WELSAVAN.Core.ServiceDefaults.Logging;

using Serilog;
using Serilog.Sinks.Grafana.Loki;

using System.Collections.Concurrent;

namespace WELSAVAN.Core.ServiceDefaults;

/// <summary>
/// Configures WELSAVAN service defaults: configuration placeholders, Serilog and the Windows
/// service lifetime. Call this before <c>builder.Build()</c>.
/// </summary>
public static class WelsavanServiceDefaultsExtensions
{
    /// <summary>
    /// Key in builder.Properties that marks the defaults as applied, so a second call is rejected.
    /// </summary>
    private const string AppliedMarker = "WELSAVAN.Core.ServiceDefaults.Applied";
    /// <summary>
    /// Shared by the startup-failure logger and the main file sink, so both write the same format
    /// into the same file.
    /// </summary>
    private const string FileOutputTemplate = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {SourceContext} {Message:lj}{NewLine}{Exception}";

    /// <summary>
    /// Applies the WELSAVAN service defaults to <paramref name="builder"/>: placeholder-aware
    /// configuration, a complete Serilog pipeline (owned by the container), and the lifecycle,
    /// Windows service and lifetime hooks. Call once, before <c>builder.Build()</c>.
    /// </summary>
    /// <param name="builder">The host builder being configured.</param>
    /// <param name="serviceName">
    /// Stable service identity, used for the log file name and the Windows service name default.
    /// </param>
    /// <param name="configure">
    /// Optional per-service overrides; omit it when the defaults suffice.
    /// </param>
    /// <remarks>
    /// A <c>Serilog:LogPath</c> value containing a <c>${...}</c> placeholder is ignored: the file
    /// sink falls back to <c>logs/{ServiceName}-.log</c> next to the executable.
    /// </remarks>
    /// <exception cref="InvalidOperationException">
    /// The defaults were already applied to this builder, or no project is configured.
    /// Startup failures are written to the log file before the exception is re-thrown.
    /// </exception>
    public static TBuilder AddWelsavanServiceDefaults<TBuilder>(
        this TBuilder builder,
        string serviceName,
        Action<WelsavanServiceOptions>? configure = null)
        where TBuilder : IHostApplicationBuilder
    {
        ArgumentNullException.ThrowIfNull(builder);
        if (builder.Properties.ContainsKey(AppliedMarker))
            throw new InvalidOperationException(
                "AddWelsavanServiceDefaults has already been called on this builder.");

        var options = new WelsavanServiceOptions(serviceName);
        configure?.Invoke(options);
        // Set only after configure succeeds. If configure throws, the builder is not marked as
        // applied.
        builder.Properties[AppliedMarker] = true;

        // Sends Serilog's internal sink errors to stderr, because they are otherwise silent.
        Serilog.Debugging.SelfLog.Enable(Console.Error);

        // Must be added before validation and resolution, so every later read sees expanded ${...}
        // values.
        var placeholders = AddPlaceholderExpansion(builder.Configuration, options.VariableResolver);
        // Runs before settings are resolved: a missing appsettings.json or unresolved variables
        // fail first.
        ValidateStartup(builder, options, placeholders);

        WelsavanResolvedSettings settings;

        try
        {
            settings = WelsavanResolvedSettings.Resolve(
                builder.Configuration,
                options,
                builder.Environment.EnvironmentName
            );
        }
        catch (InvalidOperationException ex)
        {
            // Only InvalidOperationException is reported here. Other exception types from Resolve
            // propagate without a log-file entry.
            ReportStartupFailure(builder, options, ex.Message);
            throw;
        }

        var levels = new WelsavanLogLevels(builder.Configuration);
        var logger = CreateLogger(settings, levels, options);

        // The global logger serves static Serilog calls made outside dependency injection.
        Serilog.Log.Logger = logger;
        levels.Loki.MinimumLevel = levels.ReadLoki();

        // Re-read the log levels whenever the configuration reloads.
        ChangeToken.OnChange(builder.Configuration.GetReloadToken, levels.Refresh);
        // Settings and Info are injectable by any service.
        builder.Services.AddSingleton(settings);
        builder.Services.AddSingleton(settings.Info);

        // Insert at 0 so StartAsync runs first and StopAsync last: the startup line
        // must precede every other service's output.
        builder.Services.Insert(0, ServiceDescriptor.Singleton<IHostedService>(
            sp => new WelsavanLifecycleService(
                settings.Info,
                sp.GetRequiredService<IConfiguration>(),
                logger,
                options.EnableHeartbeat,
                options.HeartbeatIntervalOverride,
                placeholders)));

        // Hands the logger to the framework ILogger pipeline; the container disposes it.
        builder.Services.AddSerilog(logger, true);

        // Null when RegisterWindowsService is false, and then no Windows service lifetime is
        // added.
        if (settings.WindowsServiceName is not null)
        {
            builder.Services.AddWindowsService(o => o.ServiceName = settings.WindowsServiceName);
        }

        return builder;
    }

    private static PlaceholderConfigurationProvider AddPlaceholderExpansion(
        IConfigurationManager configuration, Func<string, string> resolver)
    {
        var source = new PlaceholderConfigurationSource(resolver);
        // Provider is built here (not on demand) so the builder-time snapshot below
        // sees every ${...} value already expanded.
        configuration.Add(source);
        // configuration.Add builds the provider, so a null here means the source was never built.
        return source.Provider ?? throw new InvalidOperationException(
            "The configuration placeholder provider was not built.");
    }

    private static void ValidateStartup(
        IHostApplicationBuilder builder,
        WelsavanServiceOptions options,
        PlaceholderConfigurationProvider placeholders)
    {
        // Checked under the content root, not the current directory.
        var appSettingsPath = Path.Combine(builder.Environment.ContentRootPath,
            "appsettings.json");

        if (options.RequireAppSettingsFile && !File.Exists(appSettingsPath))
        {
            var error = new FileNotFoundException(
                $"Configuration file not found: {appSettingsPath}. " +
                "Start the service from its install folder, or set " +
                "WelsavanServiceOptions.RequireAppSettingsFile = false if the service has no " +
                "appsettings.json.",
                appSettingsPath);

            ReportStartupFailure(builder, options, error.Message);
            throw error;
        }

        var missing = placeholders.Validate();

        if (missing.Count > 0)
        {
            var error = new MissingConfigurationVariablesException(missing);
            // SingleLineMessage is used so that the log and the service report each get one line.
            ReportStartupFailure(builder, options, error.SingleLineMessage);
            throw error;
        }
    }

    private static void ReportStartupFailure(
        IHostApplicationBuilder builder, WelsavanServiceOptions options, string message)
    {
        // Flattening newlines keeps the whole failure on a single log line.
        message = message.ReplaceLineEndings(" ");

        WriteStartupFailure(builder.Configuration, options.ServiceName, message);

        // The service control manager is only told when the process really runs as a Windows
        // service.
        if (options.RegisterWindowsService &&
            OperatingSystem.IsWindows() &&
            WindowsServiceHelpers.IsWindowsService())
        {
            StartupFailureWindowsService.Report(
                options.WindowsServiceName ?? options.ServiceName, message);
        }
    }

    // The normal file sink is not configured yet: the service never started, so the
    // error needs its own short-lived file logger before the process dies.
    private static void WriteStartupFailure(
        IConfiguration configuration, string serviceName, string message)
    {
        try
        {
            // Disposed at the end of the block, which flushes the entry before the caller
            // rethrows.
            using var logger = new LoggerConfiguration()
                .WriteTo.File(WelsavanResolvedSettings.ResolveLogFilePath(configuration, serviceName),
                    outputTemplate: FileOutputTemplate,
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: WelsavanResolvedSettings.ResolveRetainedFileCountLimit(configuration),
                    fileSizeLimitBytes: 1024 * 1024 * 1024)
                .CreateLogger();

            logger.ForContext("SourceContext", "WELSAVAN.Core.ServiceDefaults").Fatal(
                "Service {ServiceName:l} failed to start: {StartupError:l}", serviceName, message);
        }
        catch (Exception)
        {
            // Last-resort diagnostics must not hide the original startup failure.
        }
    }

    private static Serilog.Core.Logger CreateLogger(
        WelsavanResolvedSettings settings,
        WelsavanLogLevels levels,
        WelsavanServiceOptions options)
    {
        var info = settings.Info;

        // This configuration carries every sink. WriteTo calls return the same
        // object, so file and Loki are added to it.
        var loggerConfiguration = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(levels.Default)
            .Enrich.FromLogContext()
            .Enrich.WithProperty("ServiceName", info.ServiceName)
            .Enrich.WithProperty("Project", info.Project)
            .Enrich.WithProperty("MachineName", info.MachineName)
            .Enrich.WithProperty("EnvironmentName", info.Environment)
            .Enrich.WithProperty("Version", info.Version)
            .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}");

        var fileConfiguration = loggerConfiguration.WriteTo.File(settings.LogFilePath,
            outputTemplate: FileOutputTemplate,
            rollingInterval: RollingInterval.Day,
            retainedFileCountLimit: settings.RetainedFileCountLimit,
            fileSizeLimitBytes: 1024 * 1024 * 1024);

        // Overrides apply to the whole pipeline, console and Loki included, because
        // fileConfiguration is the root configuration.
        foreach (var (sourceContext, levelSwitch) in levels.Overrides)
            fileConfiguration.MinimumLevel.Override(sourceContext, levelSwitch);


        if (settings.LokiEnabled)
        {
            // The Loki sub-logger only sees events that already passed the root level and
            // overrides. Its own switch can only narrow them further.
            fileConfiguration.WriteTo.Logger(loki =>
            {
                loki.MinimumLevel.ControlledBy(levels.Loki);

                // An override sink replaces the Grafana sink entirely, so the URL, labels and
                // credentials go unused.
                if (options.LokiSinkOverride is { } sink)
                {
                    loki.WriteTo.Sink(sink);
                    return;
                }

                loki.WriteTo.GrafanaLoki(
                    settings.LokiUrl!,
                    labels: [.. settings.LokiLabels.Select(l => new Serilog.Sinks.Grafana.Loki.LokiLabel
                    {
                        Key = l.Key, Value = l.Value
                    })],
                    propertiesAsLabels: [],
                    credentials: settings.LokiLogin is null
                        ? null
                        : new Serilog.Sinks.Grafana.Loki.LokiCredentials
                        {
                            Login = settings.LokiLogin, Password = settings.LokiPassword ?? string.Empty
                        });
            });
        }

        // Runs last so service code can add sinks or enrichers on top of the defaults before the
        // logger is built.
        options.ConfigureLogger?.Invoke(fileConfiguration);

        return fileConfiguration.CreateLogger();
    }
}
