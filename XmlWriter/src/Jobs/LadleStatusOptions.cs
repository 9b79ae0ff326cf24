/*
 * Ladle job settings bound from configuration, with a validator that names each missing value by
 * its configuration key.
 */
namespace XmlWriter.Jobs;

/// <summary>
/// Options for <see cref="LadleStatusJob"/>, bound from the
/// <see cref="Section"/> configuration section.
/// </summary>
public class LadleStatusOptions : XmlJobOptions
{
    public const string Section = "XmlWriter:LadleStatus";

    /// <summary>Lists every configuration problem of this job.</summary>
    public IEnumerable<string> Validate()
    {
        // Whitespace-only values count as missing. Each failing check yields its own message, so
        // both problems can be reported at once.
        if (string.IsNullOrWhiteSpace(OutputFolder))
            yield return $"{Section}:OutputFolder is required";
        if (string.IsNullOrWhiteSpace(FileName))
            yield return $"{Section}:FileName is required";
    }

    public string OutputFolder { get; set; } = string.Empty;
    public string FileName   { get; set; } = "LadleStatus.xml";
}
