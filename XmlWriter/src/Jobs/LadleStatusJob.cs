/*
 * Adapts the ladle status helper to the job interface. It reads the list, logs its size, and wraps
 * the built XML in a single output for the configured folder and file name.
 */
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;
using XmlWriter.Helpers;

namespace XmlWriter.Jobs;

/// <summary>
/// Writes one LadleStatus.xml into a fixed folder every cycle.
/// </summary>
public class LadleStatusJob : IXmlJob
{
    /// <summary>
    /// Used when the <see cref="LadleStatusOptions.Section"/> section gives no
    /// IntervalSeconds. Ladle status changes slowly and a missed cycle only
    /// means one stale snapshot, not a wrong one.
    /// </summary>
    private const int DefaultIntervalSeconds = 600;

    private readonly LadleStatusOptions _options;

    public LadleStatusJob(LadleStatusOptions options)
    {
        _options = options;
    }

    public string Name => "LadleStatus";
    public TimeSpan Interval => _options.Interval(DefaultIntervalSeconds);

    public IReadOnlyList<XmlOutput>? Build(ExecutionProcedureService service, ILogger logger)
    {
        var result = LadleXmlHelper.GetLadleStatus(service, logger);
        // A failed read or a missing result set yields null, so the worker leaves the existing
        // file untouched.
        if (result is null) return null;

        logger.LogInformation(
            "Ladle status: {count} ladles, TimeSent {timeSent:yyyy-MM-ddTHH:mm:ss}",
            result.Ladles.Count, result.TimeSent);

        // No Context is passed, so the writer's duplicate-context shortcut never applies and only
        // the byte comparison decides whether the file is rewritten.
        return [new XmlOutput(_options.OutputFolder, _options.FileName, LadleXmlHelper.BuildXml(result))];
    }
}
