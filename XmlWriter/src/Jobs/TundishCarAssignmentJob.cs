/*
 * Reads the tundish-to-car assignment once per cycle and turns it into one output for each
 * configured car that currently holds a tundish. Build calls the stored procedure and returns null
 * on an error message or a missing result set. Otherwise it maps every row of the first set and
 * hands the rows, with the configured casters, to BuildOutputs. BuildOutputs matches each car's
 * LocationId against the rows and names the file after the car's position in ascending car-number
 * order. BuildXml produces the document text.
 */
using System.Globalization;
using System.Xml.Linq;
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;

namespace XmlWriter.Jobs;

/// <summary>
/// Writes one small XML per configured tundish car of each caster with the
/// tundish that is sitting on that car right now - the consumer reads the
/// file as the caster's tundish-car assignment.
///
/// Each caster lists its cars in the order their XML file names refer to
/// (TundishCarAssignment1 = first car, 2 = second, ...). If no tundish is
/// assigned to a car, no output is produced for that car's slot in the cycle.
/// </summary>
public class TundishCarAssignmentJob : IXmlJob
{
    private const string StoredProcedure = "SYTENEX.GetTundishCarAssignment";
    private const string TimestampFormat = "yyyy-MM-ddTHH:mm:ss";

    /// <summary>
    /// Used when the <see cref="TundishCarAssignmentOptions.Section"/> section
    /// gives no IntervalSeconds.
    /// </summary>
    private const int DefaultIntervalSeconds = 15;

    private readonly TundishCarAssignmentOptions _options;

    public TundishCarAssignmentJob(TundishCarAssignmentOptions options)
    {
        _options = options;
    }

    public string Name => "TundishCarAssignment";
    public TimeSpan Interval => _options.Interval(DefaultIntervalSeconds);

    public IReadOnlyList<XmlOutput>? Build(ExecutionProcedureService service, ILogger logger)
    {
        var response = service.ExecuteWithoutUser(new()
        {
            Method = StoredProcedure,
        });

        if (!string.IsNullOrEmpty(response.ErrorMessage))
        {
            logger.LogError("{sp} failed: {error}", StoredProcedure, response.ErrorMessage);
            return null;
        }
        if (response.Tables.Count < 1)
        {
            logger.LogError("{sp} returned no result set. Skipping write.", StoredProcedure);
            return null;
        }

        // Each column goes through Convert. A value that does not convert throws here, so Build
        // fails before any output exists and the worker logs the cycle as failed.
        var rows = response.Tables[0].Rows.Select(row => new TundishCarRow(
            Convert.ToInt32(row["LocationId"]),
            Convert.ToInt32(row["TundishNumber"]),
            Convert.ToDateTime(row["Timestamp"]))).ToList();

        return BuildOutputs(rows, _options.Casters, logger);
    }

    /// <summary>
    /// Turns the tundish/tundish-car assignment rows into the XML outputs for
    /// the given casters. Public so it can be exercised without a stored
    /// procedure. Outputs are ordered by caster and then car slot, lowest slot
    /// first, so the result is deterministic even though it is built off a
    /// dictionary.
    /// </summary>
    public static IReadOnlyList<XmlOutput> BuildOutputs(
        IReadOnlyList<TundishCarRow> rows, IEnumerable<CasterOutputOptions> casters, ILogger logger)
    {
        var outputs = new List<XmlOutput>();
        foreach (var caster in casters)
        {
            var slot = 0;
            // Cars are walked in ascending car number. For example, Cars {12: 3, 11: 1} gives
            // LocationId 11 (car 1) slot 1 and LocationId 12 (car 3) slot 2.
            foreach (var (locationId, slotCarNumber) in caster.Cars.OrderBy(c => c.Value))
            {
                // The slot advances even for cars skipped below, so a car keeps the same file name
                // whether or not the cars before it have a tundish.
                slot++; // Cars is 1-based: the first configured car is slot "1"

                // Only the first row with this LocationId is used; any further rows for the same
                // car are ignored.
                var row = rows.FirstOrDefault(r => r.LocationId == locationId);
                if (row is null)
                {
                    // Nothing assigned to this car right now - no output for
                    // its slot this cycle.
                    logger.LogDebug(
                        "C{caster}: no tundish assigned to car {car} yet, not written", caster.Caster, slotCarNumber);
                    continue;
                }

                // The Context names the caster, tundish and car but not the timestamp. The writer
                // therefore treats a new timestamp with the same tundish on the same car as a
                // duplicate while that file is still on disk.
                outputs.Add(new(
                    caster.OutputFolder,
                    caster.FileNameFor(slot),
                    BuildXml(row.TundishNumber, slotCarNumber, row.Timestamp),
                    $"(C{caster.Caster}: tundish {row.TundishNumber} on car {slotCarNumber})",
                    RewriteIfMissing: false));
            }
        }
        return outputs;
    }

    /// <summary>
    /// Builds one TundishCarAssignment XML document.
    /// </summary>
    public static string BuildXml(int tundishNumber, int carNumber, DateTime timestamp)
    {
        var doc = new XDocument(
            new XElement("TundishCarAssignment",
                new XElement("Timestamp", timestamp.ToString(TimestampFormat, CultureInfo.InvariantCulture)),
                new XElement("TundishNumber", tundishNumber),
                new XElement("TundishCarNumber", carNumber)
            )
        );

        // XDocument.ToString returns indented XML without an XML declaration.
        return doc.ToString();
    }
}

/// <summary>One row of the SYTENEX.GetTundishCarAssignment stored procedure response.</summary>
public record TundishCarRow(int LocationId, int TundishNumber, DateTime Timestamp);
