using WELSAVAN.Core.ServiceDefaults.Configuration;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace WELSAVAN.Core.ServiceDefaults.Logging;

/// <summary>
/// Split, runtime level policy: a console/local minimum and a separate Loki floor, plus per-prefix overrides.
/// <see cref="Refresh"/> re-reads every switch from configuration; an invalid Loki level name falls back to the
/// default with a warning.
/// </summary>
internal sealed class WelsavanLogLevels
{
    public const LogEventLevel DefaultLokiLevel = LogEventLevel.Information;

    private const string LokiKey = "Serilog:LokiMinimumLevel";
    private const string StringFormKey = "Serilog:MinimumLevel";
    private const string ObjectFormKey = "Serilog:MinimumLevel:Default";

    private readonly IConfiguration _config;
    private string? _warnedInvalidLokiLevel;

    // Framework defaults used when configuration has no value; an explicit Serilog:MinimumLevel:Override:{Prefix}
    // entry replaces them or adds a new prefix. Microsoft and HttpClient log at Warning; Microsoft.Hosting.Lifetime
    // keeps Information.
    private static readonly Dictionary<string, LogEventLevel> DefaultOverrides = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Microsoft"] = LogEventLevel.Warning,
        ["Microsoft.Hosting.Lifetime"] = LogEventLevel.Information,
        ["System.Net.Http.HttpClient"] = LogEventLevel.Warning,
    };

    public WelsavanLogLevels(IConfiguration config)
    {
        _config = config;
        Default = new LoggingLevelSwitch(ReadDefault());
        // An unparsable value falls back silently here; only ReadLoki, called by Refresh, logs the
        // warning.
        Loki = new LoggingLevelSwitch(Parse(_config[LokiKey]) ?? DefaultLokiLevel);

        // The set of prefixes is fixed here. A prefix added to configuration later gets no switch,
        // and Refresh only re-reads the existing ones.
        var sources = DefaultOverrides.Keys
            .Concat(config.GetSection("Serilog:MinimumLevel:Override").GetChildren().Select(c => c.Key))
            .Distinct(StringComparer.OrdinalIgnoreCase);
        // Distinct and the dictionary share the case-insensitive comparer, so "microsoft" in
        // configuration merges with the built-in "Microsoft" instead of throwing on a duplicate
        // key.
        Overrides = sources.ToDictionary(s => s, s => new LoggingLevelSwitch(ReadOverride(s)), StringComparer.OrdinalIgnoreCase);
    }

    public LoggingLevelSwitch Default { get; }

    public LoggingLevelSwitch Loki { get; }

    public IReadOnlyDictionary<string, LoggingLevelSwitch> Overrides { get; }

    public void Refresh()
    {
        Default.MinimumLevel = ReadDefault();
        Loki.MinimumLevel = ReadLoki();
        foreach (var (source, sw) in Overrides)
        {
            sw.MinimumLevel = ReadOverride(source);
        }
    }

    /// <summary>Loki floor; an invalid value falls back to the Information default with one warning per distinct
    /// invalid value.</summary>
    public LogEventLevel ReadLoki()
    {
        var raw = _config[LokiKey];
        if (string.IsNullOrWhiteSpace(raw))
        {
            return DefaultLokiLevel;
        }

        var level = Parse(raw);
        if (level is not null)
        {
            // Clearing the memo means the same invalid value is warned about again if it returns
            // after a valid one.
            _warnedInvalidLokiLevel = null;
            return level.Value;
        }

        // Repeated refreshes with the same bad value, such as "Verbos", warn only once.
        if (!string.Equals(_warnedInvalidLokiLevel, raw, StringComparison.Ordinal))
        {
            _warnedInvalidLokiLevel = raw;
            Log.Logger.Warning("Invalid {ConfigurationKey:l} value {Value:l}; using {Level}",
               LokiKey, raw, DefaultLokiLevel);
        }

        return DefaultLokiLevel;
    }

    /// <summary>Both the string form and the object form of "Serilog:MinimumLevel" are honoured; when both are set,
    /// the one from the highest-priority provider wins (see <see cref="StringFormHasPriority"/>). Falls back to
    /// Information.</summary>
    private LogEventLevel ReadDefault()
    {
        var stringForm = Parse(_config[StringFormKey]);
        var objectForm = Parse(_config[ObjectFormKey]);

        // When only one form parses, that form wins, so a string form of "Debug" alone gives
        // Debug. When neither parses, the result is Information.
        return stringForm is not null && objectForm is not null
            ? StringFormHasPriority() ? stringForm.Value : objectForm.Value
            : objectForm ?? stringForm ?? LogEventLevel.Information;
    }

    /// <summary>Walks the providers from highest to lowest priority (skipping the placeholder provider) and reports
    /// whether a non-empty string form is found before a non-empty object form.</summary>
    private bool StringFormHasPriority()
    {
        // A non-root configuration exposes no providers to walk, so the object form wins when both
        // forms are set.
        if (_config is not IConfigurationRoot root)
        {
            return false;
        }

        // Providers are walked newest first because later providers override earlier ones. The
        // placeholder provider is skipped because it answers for keys that earlier providers
        // define and cannot show which form a source set. Within one provider the object form is
        // checked first, so it wins.
        foreach (var provider in root.Providers.Reverse().Where(p => p is not PlaceholderConfigurationProvider))
        {
            if (Defines(provider, ObjectFormKey))
            {
                return false;
            }

            if (Defines(provider, StringFormKey))
            {
                return true;
            }
        }

        return false;
    }

    private static bool Defines(IConfigurationProvider provider, string key) =>
        provider.TryGet(key, out var value) && !string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// A prefix with no entry uses its built-in default, otherwise the current Default level, so a
    /// configuration-only prefix whose entry is removed follows the default.
    /// </summary>
    private LogEventLevel ReadOverride(string source) =>
        Parse(_config[$"Serilog:MinimumLevel:Override:{source}"])
        ?? (DefaultOverrides.TryGetValue(source, out var fallback) ? fallback : ReadDefault());

    /// <summary>
    /// Enum.TryParse also accepts numbers, so "3" gives Warning. IsDefined rejects out-of-range
    /// numbers such as "9", which then count as unset.
    /// </summary>
    private static LogEventLevel? Parse(string? value) =>
        Enum.TryParse<LogEventLevel>(value, ignoreCase: true, out var level) && Enum.IsDefined(level)
            ? level
            : null;
}
