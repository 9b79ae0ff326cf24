/*
 * Describes one caster's output: the caster number used in log text, the folder, a file-name
 * pattern with a slot placeholder, and the LocationId-to-car-number map that decides which cars
 * get a file.
 */
namespace XmlWriter.Jobs;

/// <summary>
/// One caster's share of the tundish-car assignment output: which tundish
/// cars belong to this caster, how its XML files are named, and where they
/// go. Bound by configuration path - see the "XmlWriter:TundishCarAssignment"
/// section.
/// </summary>
public class CasterOutputOptions
{
    /// <summary>
    /// Replace substitutes every occurrence, so a pattern that contains the placeholder twice gets
    /// the slot number twice.
    /// </summary>
    public const string SlotPlaceholder = "{Slot}";

    /// <summary>
    /// Must be positive to pass validation; in the shown code it appears only in the output Context
    /// and log messages.
    /// </summary>
    public int Caster { get; set; }

    /// <summary>Folder this caster's files are written into.</summary>
    public string OutputFolder { get; set; } = string.Empty;

    /// <summary>
    /// File name per car slot. Contains <see cref="SlotPlaceholder"/> where the
    /// 1-based slot number goes (e.g. "TundishCarAssignment{Slot}.xml" ->
    /// TundishCarAssignment1.xml, TundishCarAssignment2.xml - 1 = first car).
    /// </summary>
    public string FileName { get; set; } = "TundishCarAssignment{Slot}.xml";

    /// <summary>
    /// LocationId of each tundish car -> its car number. The cars are taken
    /// in ascending car number order; the n-th of them is written to file
    /// slot n.
    /// </summary>
    public Dictionary<int, int> Cars { get; set; } = new();

    /// <summary>Which concrete file name <paramref name="slot"/> refers to -
    /// see <see cref="FileName"/> above.</summary>
    public string FileNameFor(int slot) => FileName.Replace(
        SlotPlaceholder, slot.ToString(System.Globalization.CultureInfo.InvariantCulture));
}
