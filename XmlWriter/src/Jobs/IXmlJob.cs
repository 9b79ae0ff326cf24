using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;

namespace XmlWriter.Jobs;

/// <summary>
/// One unit of XmlWriter work: a stored-procedure call plus the XML it builds.
/// The worker decides HOW (cycle and file writing) - each job decides WHICH payload only.
/// </summary>
public interface IXmlJob
{
    /// <summary>Used only in log messages.</summary>
    string Name { get; }

    /// <summary>How often this job runs - each job may pick its own cadence.</summary>
    TimeSpan Interval { get; }

    /// <summary>
    /// Calls the job's stored procedure and returns one <see cref="XmlOutput"/>
    /// per file this cycle should produce, or null when the cycle has nothing
    /// to publish yet (e.g. the data source could not be read this time) -
    /// nothing is written at all in that case, so the files keep their last
    /// content instead of being overwritten with an empty or partial value.
    /// </summary>
    IReadOnlyList<XmlOutput>? Build(ExecutionProcedureService service, ILogger logger);
}
