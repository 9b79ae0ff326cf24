using System.Collections.Generic;
using System.Xml.Serialization;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// A plant event as MessageBrokerService reads it with XmlSerializer:
    /// <code>
    /// &lt;LadleTrackMessage&gt;
    ///   &lt;Header&gt;&lt;Event&gt;LadleOpen&lt;/Event&gt;&lt;HeatNo&gt;H1001&lt;/HeatNo&gt;&lt;Location&gt;CasterInboard&lt;/Location&gt;
    ///     &lt;ComponentName&gt;L12&lt;/ComponentName&gt;&lt;EventTime&gt;250101083000&lt;/EventTime&gt;&lt;/Header&gt;
    ///   &lt;Data&gt;&lt;Item&gt;&lt;Name&gt;TapTemperature&lt;/Name&gt;&lt;Value&gt;1620&lt;/Value&gt;&lt;Comment /&gt;&lt;/Item&gt;&lt;/Data&gt;
    /// &lt;/LadleTrackMessage&gt;
    /// </code>
    /// EventTime is plant local time as yyMMddHHmmss.
    /// </summary>
    [XmlRoot("LadleTrackMessage")]
    public class LadleTrackMessage
    {
        public LadleTrackHeader Header { get; set; }

        [XmlArrayItem("Item")]
        public List<LadleTrackDataItem> Data { get; set; }
    }

    public class LadleTrackHeader
    {
        public string Event { get; set; }
        public string HeatNo { get; set; }
        public string Location { get; set; }
        public string ComponentName { get; set; }
        public string EventTime { get; set; }
    }

    public class LadleTrackDataItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Comment { get; set; }
    }

    public static class LadleTrackConstants
    {
        /// <summary>
        /// True when the message names no real ladle: no ladle number, or a number of zeros.
        /// </summary>
        public static bool IsUnreportedLadle(string ladleName)
        {
            return string.IsNullOrWhiteSpace(ladleName) || ladleName.Trim().Trim('0').Length == 0;
        }
    }
}
