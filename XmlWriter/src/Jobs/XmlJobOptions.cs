/*
 * Base options for every job: whether it runs and how often. A positive IntervalSeconds overrides
 * the job's fallback; zero or a negative value uses it.
 */
namespace XmlWriter.Jobs;

/// <summary>Options shared by every XmlWriter job.</summary>
public class XmlJobOptions
{
    /// <summary>How often the job runs. 0 means use the job's own default.</summary>
    public int IntervalSeconds { get; set; } = 0;

    /// <summary>The interval this job should run on: its own
    /// <see cref="IntervalSeconds"/> when set, otherwise
    /// <paramref name="defaultSeconds"/> - the job's own fallback, which is
    /// NOT the same number for every job (e.g. a ladle status snapshot can
    /// safely be much rarer than a tundish assignment check).</summary>
    public TimeSpan Interval(int defaultSeconds) =>
        TimeSpan.FromSeconds(IntervalSeconds > 0 ? IntervalSeconds : defaultSeconds);

    /// <summary>
    /// Defaults to true, so a job whose section is absent is still validated and, if valid,
    /// registered.
    /// </summary>
    public bool Enabled { get; set; } = true;
}
