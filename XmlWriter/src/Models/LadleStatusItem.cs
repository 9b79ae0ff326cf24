/*
 * Holds one ladle's row after LadleXmlHelper maps the stored-procedure columns onto it; BuildXml
 * reads it back into one Ladle element.
 */
namespace XmlWriter.Models;

/// <summary>One row of the MPS.LadleGetStatus_GetList stored procedure response.</summary>
public class LadleStatusItem
{
    public int    Number           { get; set; }
    public string State            { get; set; } = string.Empty;
    public int    HeatsOnBarrel    { get; set; }
    public int    HeatsOnSlagLine  { get; set; }
    public int    MinutesOnBarrel  { get; set; }
    public int    MinutesOnSlagLine { get; set; }
}
