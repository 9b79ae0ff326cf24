/*
 * Tundish-car job settings: a list of caster entries. Validate checks each entry for a positive
 * caster number, an output folder, a file name that contains the slot placeholder, and at least
 * one car.
 */
namespace XmlWriter.Jobs;

/// <summary>
/// Options for <see cref="TundishCarAssignmentJob"/>, bound from the
/// <see cref="Section"/> configuration section.
///
/// Each caster gets its own XmlWriter:TundishCarAssignment:Casters[n] entry -
/// its own output folder + file name + LocationId -> car mapping - so adding
/// a caster is configuration-only, no rebuild.
/// </summary>
public class TundishCarAssignmentOptions : XmlJobOptions
{
    public const string Section = "XmlWriter:TundishCarAssignment";

    /// <summary>Lists every configuration problem of this job.</summary>
    public IEnumerable<string> Validate()
    {
        // An empty list yields only this message, because the loop below then has nothing to
        // check.
        if (Casters.Count == 0)
            yield return $"{Section}:Casters is required";

        for (var i = 0; i < Casters.Count; i++)
        {
            var caster = Casters[i];
            // Messages carry the entry's index as a configuration path, for example
            // XmlWriter:TundishCarAssignment:Casters:0:OutputFolder.
            var path = $"{Section}:Casters:{i}";

            if (caster.Caster <= 0)
                yield return path + ":Caster is required";
            if (string.IsNullOrWhiteSpace(caster.OutputFolder))
                yield return path + ":OutputFolder is required";
            // The placeholder check runs only for a non-blank name, so a blank name reports a
            // single problem.
            if (string.IsNullOrWhiteSpace(caster.FileName))
                yield return path + ":FileName is required";
            else if (!caster.FileName.Contains(CasterOutputOptions.SlotPlaceholder))
                yield return path + ":FileName must contain {Slot}";
            if (caster.Cars.Count == 0)
                yield return path + ":Cars is required";
        }
    }

    public List<CasterOutputOptions> Casters { get; set; } = new();
}
