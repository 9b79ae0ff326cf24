using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.ServiceProcess;
using WELSAVAN.Core.ServiceDefaults.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Serilog;

namespace WELSAVAN.Core.ServiceDefaults.Hosting;

/// <summary>
/// Startup and shutdown receipts plus an optional heartbeat.
/// </summary>
internal sealed class WelsavanLifecycleService : BackgroundService
{
    public const int DefaultHeartbeatSeconds = 60;
    public const int MinHeartbeatSeconds = 5;

    /// <summary>
    /// While the heartbeat is disabled through configuration, the loop wakes at this pace to see
    /// whether it has been turned back on.
    /// </summary>
    private static readonly TimeSpan DisabledRecheckInterval = TimeSpan.FromSeconds(DefaultHeartbeatSeconds);

    private readonly WelsavanServiceInfo _info;
    private readonly IConfiguration _config;
    private readonly ILogger _logger;
    private readonly bool _enableHeartbeat;
    private readonly TimeSpan? _intervalOverride;
    private readonly PlaceholderConfigurationProvider? _placeholders;

    public WelsavanLifecycleService(
        WelsavanServiceInfo info,
        IConfiguration config,
        ILogger logger,
        bool enableHeartbeat,
        TimeSpan? intervalOverride,
        PlaceholderConfigurationProvider? placeholders)
    {
        _info = info;
        _config = config;
        _logger = logger.ForContext<WelsavanLifecycleService>();
        _enableHeartbeat = enableHeartbeat;
        _intervalOverride = intervalOverride;
        _placeholders = placeholders;
    }

    public override Task StartAsync(CancellationToken cancellationToken)
    {
        // Configuration ordering fence: the placeholder provider only expands values from sources registered before
        // it, so later sources still hold their literal ${VAR} strings. Failing startup is safer than silently
        // running with unexpanded placeholders.
        if (_placeholders?.FindPlaceholdersInLaterProviders() is { Count: > 0 } lateKeys)
        {
            var error = "These configuration keys contain ${...} placeholders but come from configuration sources " +
                        "added after AddWelsavanServiceDefaults, so they are not expanded: " +
                        string.Join(", ", lateKeys) +
                        ". Add all configuration sources before calling AddWelsavanServiceDefaults.";
            _logger.Fatal("Service {ServiceName:l} failed to start: {StartupError:l}", _info.ServiceName, error);
            // Throwing before base.StartAsync means ExecuteAsync never starts and no startup
            // receipt is logged.
            throw new InvalidOperationException(error);
        }

        _logger.ForContext("EventType", "startup")
               .Information(
                "Service started: {ServiceName:l} v{Version:l} ({Commit:l}) project {Project:l}, environment {Environment:l}, machine {MachineName:l}, account {ServiceAccount:l}, {Runtime:l} on {OSDescription:l}, path {InstallPath:l}, pid {ProcessId}, Windows service {IsWindowsService}",
                _info.ServiceName,
                _info.Version,
               _info.Commit,
               _info.Project,
               _info.Environment,
               _info.MachineName,
               ServiceAccount(),
               RuntimeInformation.FrameworkDescription,
               RuntimeInformation.OSDescription,
               AppContext.BaseDirectory,
               Environment.ProcessId,
               WindowsServiceHelpers.IsWindowsService());

        return base.StartAsync(cancellationToken);
    }

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.ForContext("EventType", "shutdown")
               .Information(
                "Service stopping: {ServiceName:l} v{Version:l} after uptime {UptimeSeconds}s",
               _info.ServiceName, _info.Version, UptimeSeconds());
        // The receipt is logged first. base.StopAsync then cancels the stopping token and waits
        // for ExecuteAsync to finish.
        return base.StopAsync(cancellationToken);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // The interval is re-read from configuration on each cycle, so it can be tuned (or disabled with 0) without a
        // service restart: when disabled the loop idles and re-checks, when enabled each cycle waits the freshly-read
        // seconds.
        if (!_enableHeartbeat)
        {
            // Completing ExecuteAsync at once leaves the startup and shutdown receipts in place.
            return;
        }

        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                var interval = ReadInterval();
                // The delay comes first, so the first heartbeat is logged one interval after
                // startup, not at startup.
                await Task.Delay(interval ?? DisabledRecheckInterval, stoppingToken);
                // Re-reading after the wait lets a switch to 0 during the delay suppress this
                // heartbeat. A wait already running is not shortened by a new value.
                if (interval is not null && ReadInterval() is not null)
                {
                    using var process = Process.GetCurrentProcess();
                    // Integer division truncates, so a working set of 157,286,400 bytes logs as
                    // 150.
                    _logger.ForContext("EventType", "heartbeat")
                           .ForContext("WorkingSetMb", process.WorkingSet64 / (1024 * 1024))
                           .Information(
                        "Heartbeat {ServiceName:l} v{Version:l} uptime {UptimeSeconds}s",
                        _info.ServiceName, _info.Version, UptimeSeconds());
                }
            }
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
            {
                // Only cancellation of the stopping token ends the loop. Any other
                // OperationCanceledException falls into the general handler and the loop
                // continues.
                return;
            }
            catch (Exception ex)
            {
                try
                {
                    _logger.Warning(ex, "Heartbeat failed");
                    // The 5-second pause keeps a persistent failure from spinning the loop.
                    await Task.Delay(TimeSpan.FromSeconds(5), stoppingToken);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation during the pause means shutdown, so the loop ends.
                    return;
                }
                catch
                {
                    // the logger itself failed; keep the host alive
                }
            }
        }
    }

    private TimeSpan? ReadInterval()
    {
        if (_intervalOverride is { } interval)
        {
            return interval;
        }

        // Missing or non-numeric values use 60 seconds, so "abc" gives 60s. "2" is raised to 5s,
        // and "0" or "-5" disable the heartbeat by returning null.
        var seconds = int.TryParse(_config["Service:HeartbeatSeconds"], out var parsed)
            ? parsed
            : DefaultHeartbeatSeconds;
        return seconds > 0 ? TimeSpan.FromSeconds(Math.Max(seconds, MinHeartbeatSeconds)) : null;
    }

    internal static string ServiceAccount()
    {
        if (OperatingSystem.IsWindows())
        {
            try
            {
                using var identity = WindowsIdentity.GetCurrent();
                // Any failure reading the Windows identity falls back to the environment names
                // below.
                if (identity.IsSystem)
                {
                    return @"NT AUTHORITY\SYSTEM";
                }
            }
            catch (Exception)
            {
                // fall through to the environment identity
            }
        }

        return Environment.UserDomainName + @"\" + Environment.UserName;
    }

    /// <summary>
    /// Truncates toward zero, so 59.9 seconds of uptime reports 59.
    /// </summary>
    private long UptimeSeconds() => (long)(DateTimeOffset.UtcNow - _info.StartedAtUtc).TotalSeconds;
}

/// <summary>Last-resort Windows service used to report a startup failure to the Service Control Manager before the
/// real host exists: starting it throws the failure message.</summary>
[SupportedOSPlatform("windows")]
internal sealed class StartupFailureWindowsService : ServiceBase
{
    private readonly string _message;

    private StartupFailureWindowsService(string serviceName, string message)
    {
        ServiceName = serviceName;
        // Keeps ServiceBase from writing its own start and stop entries to the event log.
        AutoLog = false;
        _message = message;
    }

    /// <summary>Runs the failing service under the SCM; any exception (for example when the process was not
    /// started by the SCM) is swallowed.</summary>
    public static void Report(string serviceName, string message)
    {
        try
        {
            using var service = new StartupFailureWindowsService(serviceName, message);
            // Run blocks while the Service Control Manager drives this instance, whose only start
            // path is the throwing OnStart.
            Run(service);
        }
        catch (Exception)
        {
            // not running under the SCM (or connect failed): stay silent
        }
    }

    protected override void OnStart(string[] args) => throw new InvalidOperationException(_message);
}
