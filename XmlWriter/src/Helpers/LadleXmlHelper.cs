/*
 * Reads the ladle list through the stored-procedure service and serialises it. GetLadleStatus
 * returns null on an error message or a missing result set. Otherwise it maps every row of the
 * first set to a LadleStatusItem and stamps the result with the current UTC time. BuildXml turns
 * that result into a document with a TimeSent element followed by one Ladle element per item, in
 * row order.
 */
using XmlWriter.Jobs;
using System.Xml.Linq;
using WELSAVAN.Core.API.Services;
using XmlWriter.Models;
using Microsoft.Extensions.Logging;

namespace XmlWriter.Helpers;

/// <summary>
/// Calls <c>MPS.LadleGetStatus_GetList</c> through the stored-procedure service
/// and maps the first result set onto <see cref="LadleStatusItem"/>s.
/// </summary>
public static class LadleXmlHelper
{
    private const string StoredProcedure = "MPS.LadleGetStatus_GetList";
    private const string RootElementName = "MPS_StbLadleStatusPacket";
    public static LadleStatusResult? GetLadleStatus(ExecutionProcedureService service, ILogger logger)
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

        // Numeric columns go through Convert.ToInt32 and throw on a value that does not convert,
        // which fails the whole cycle. The state name falls back to an empty string when the
        // indexer returns null.
        var ladles = response.Tables[0].Rows.Select(row => new LadleStatusItem
        {
            Number            = Convert.ToInt32(row["LadleNumber"]),
            State             = row["LadleStateName"]?.ToString() ?? string.Empty,
            HeatsOnBarrel     = Convert.ToInt32(row["HeatsOnBarrelCount"]),
            HeatsOnSlagLine   = Convert.ToInt32(row["HeatsOnSlaglineCount"]),
            MinutesOnBarrel   = Convert.ToInt32(row["MinutesOnBarrelCount"]),
            MinutesOnSlagLine = Convert.ToInt32(row["MinutesOnSlaglineCount"]),
        }).ToList();

        // TimeSent is the read time, not a database value, so two cycles with identical ladle rows
        // still produce different XML and the file is rewritten.
        return new LadleStatusResult(ladles, DateTime.UtcNow);
    }

    /// <summary>
    /// Builds one LadleStatus XML document with the
    /// <c>MPS_StbLadleStatusPacket</c> root element.
    /// </summary>
    public static string BuildXml(LadleStatusResult response)
    {
        // Each Ladle carries its number twice, as the n attribute and as the LadleNumber element.
        // TimeSent uses the pattern yyyy-MM-ddTHH:mm:ss, so the UTC value carries no zone marker.
        var doc = new XDocument(
            new XElement(RootElementName,
                new XElement("TimeSent", response.TimeSent.ToString("yyyy-MM-ddTHH:mm:ss")),
                response.Ladles.Select(ladle =>
                    new XElement("Ladle",
                        new XAttribute("n", ladle.Number),
                        new XElement("LadleNumber", ladle.Number),
                        new XElement("LadleStateName", ladle.State),
                        new XElement("HeatsOnBarrelCount", ladle.HeatsOnBarrel),
                        new XElement("HeatsOnSlaglineCount", ladle.HeatsOnSlagLine),
                        new XElement("MinutesOnBarrelCount", ladle.MinutesOnBarrel),
                        new XElement("MinutesOnSlaglineCount", ladle.MinutesOnSlagLine)
                    )
                )
            )
        );

        return doc.ToString();
    }
}

public record LadleStatusResult(List<LadleStatusItem> Ladles, DateTime TimeSent);
