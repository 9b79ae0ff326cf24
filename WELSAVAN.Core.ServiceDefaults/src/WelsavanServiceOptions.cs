using System.Collections.Concurrent;
using System.Reflection;
using System.Text.RegularExpressions;
using WELSAVAN.Core.ServiceDefaults.Configuration;
using WELSAVAN.Core.ServiceDefaults.Hosting;
using WELSAVAN.Core.ServiceDefaults.Logging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Serilog;
using Serilog.Core;
using ConfigurationManager = Microsoft.Extensions.Configuration.ConfigurationManager;

namespace WELSAVAN.Core.ServiceDefaults;

public sealed partial class WelsavanServiceOptions
{
    internal WelsavanServiceOptions(string serviceName)
    {
        // Null and blank names are rejected before the regex runs. The pattern then allows only
        // lowercase ASCII letters, digits and '-', so "Mill_Report" or "mill report" throws.
        if (string.IsNullOrWhiteSpace(serviceName) || !ServiceNameRegex().IsMatch(serviceName))
        {
            throw new ArgumentException(
                $"Service name '{serviceName}' is invalid: use lowercase letters, digits and '-' only (e.g. 'mill-shift-report-email-service').",
                nameof(serviceName));
        }
        // Stored exactly as given with no normalisation, so callers must already pass the
        // lowercase form.
        ServiceName = serviceName;
    }

    /// <summary>Supervisor identifier, e.g. mill-shift-report-email-service.</summary>
    public string ServiceName { get; }

    /// <summary>WelsaVan project grouping, e.g. mill-shift-report / kpi.</summary>
    public string? Project { get; set; }

    /// <summary>Existing deployed Windows service name to preserve (e.g. WelsaVanMillShiftReportEmailService).</summary>
    public string? WindowsServiceName { get; set; }

    /// <summary>Legacy <c>app</c> label value to keep emitting during migration, e.g. WelsaVan-MillShiftReportEmailService.</summary>
    public string? LegacyAppLabel { get; set; }

    public bool RegisterWindowsService { get; set; } = true;

    public bool EnableHeartbeat { get; set; } = true;

    public bool RequireAppSettingsFile { get; set; } = true;

    /// <summary>Consuming entry assembly (enables the build fingerprint). Auto-detected when left null; set this
    /// explicitly when calling AddWelsavanServiceDefaults outside the service's Program class (library/tests).</summary>
    public Assembly? EntryAssembly { get; set; }

    /// <summary>Additional low-cardinality Loki labels, merged over the canonical service labels.</summary>
    public IDictionary<string, string> ExtraLokiLabels { get; } =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Advanced/test seam: lets callers extend the Serilog pipeline after the canonical sinks/enrichers are applied.
    /// </summary>
    public Action<LoggerConfiguration>? ConfigureLogger { get; set; }

    /// <summary>Test/advanced override of the variable source for ${NAME} config placeholders (defaults to environment
    /// variables). Receives bare names.</summary>
    internal Func<string, string?> VariableResolver { get; set; } = Environment.GetEnvironmentVariable;

    /// <summary>
    /// When set, this value is used exactly as given. It skips the Service:HeartbeatSeconds lookup,
    /// the 5-second minimum and the 0-disables rule.
    /// </summary>
    internal TimeSpan? HeartbeatIntervalOverride { get; set; }

    internal ILogEventSink? LokiSinkOverride { get; set; }

    [GeneratedRegex("^[a-z0-9-]+$", RegexOptions.CultureInvariant)]
    private static partial Regex ServiceNameRegex();
}
