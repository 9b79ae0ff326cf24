using System.Data;
using System.Xml.Linq;
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// The archive of the XML messages posted to the broker (table XmlFiles) and the liveness
    /// reports of the feeds (table XmlSourceStatus), over its own "REF" connection. Dispose the
    /// instance to close it. Times are stored in UTC.
    /// </summary>
    public class XmlArchiveDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<XmlArchiveDAL> _log;

        public class ArchivedMessage
        {
            public long XmlFileId { get; set; }
            public string EventName { get; set; }
        }

        public void Dispose() { _db.Dispose(); }
        public XmlArchiveDAL(ILogger<XmlArchiveDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        private static Parameter In(string name, object value) => new Parameter { InputDirection = true, Name = name, value = value };

        /// <summary>
        /// Stores the message as received, with the Event of its header when it parses as XML.
        /// </summary>
        public ArchivedMessage Insert(string message, string sourceId)
        {
            string eventName = null;
            try
            {
                eventName = XDocument.Parse(message ?? "").Descendants("Event").FirstOrDefault()?.Value;
            }
            catch (System.Xml.XmlException)
            {
                // Not XML: archived without an event name; the broker reports the parse failure.
            }

            var table = _db.ExecuteStoredProcedure("REF.XmlFiles_Insert",
                new List<Parameter> { In("SourceId", sourceId), In("EventName", eventName), In("Message", message) });
            return new ArchivedMessage { XmlFileId = Convert.ToInt64(table.Rows[0]["XmlFileId"]), EventName = eventName };
        }

        /// <summary>
        /// Records how the broker handled an archived message.
        /// </summary>
        public void Complete(long xmlFileId, string eventName, bool success, object result)
        {
            string resultText = result == null || result is string ? (string)result : JsonConvert.SerializeObject(result);
            _db.ExecuteStoredProcedure("REF.XmlFiles_Complete",
                new List<Parameter> { In("XmlFileId", xmlFileId), In("EventName", eventName), In("Success", success), In("Result", resultText) });
        }

        /// <summary>
        /// Newest first, at most maxRows, each row with TotalCount: the number of messages in the range.
        /// </summary>
        public DataTable GetMessages(DateTime? fromReceivedAt, DateTime? toReceivedAt, int maxRows)
        {
            return _db.ExecuteStoredProcedure("REF.XmlFiles_GetMessages",
                new List<Parameter> { In("FromReceivedAt", fromReceivedAt), In("ToReceivedAt", toReceivedAt), In("MaxRows", maxRows) });
        }

        public DataTable GetMessageById(long xmlFileId)
        {
            return _db.ExecuteStoredProcedure("REF.XmlFiles_GetById", new List<Parameter> { In("XmlFileId", xmlFileId) });
        }

        public void ReportSourceStatus(string sourceId, string sourceName, bool isReadable, string lastError, int loopSeconds)
        {
            _db.ExecuteStoredProcedure("REF.XmlSourceStatus_Report", new List<Parameter>
            {
                In("SourceId", sourceId), In("SourceName", sourceName), In("IsReadable", isReadable),
                In("LastError", lastError), In("LoopSeconds", loopSeconds)
            });
        }

        /// <summary>
        /// The latest report of every feed.
        /// </summary>
        public DataTable GetSourceStatus()
        {
            return _db.ExecuteStoredProcedure("REF.XmlSourceStatus_GetLatest", new List<Parameter>());
        }

        /// <summary>
        /// The reports of one feed (all feeds when sourceId is empty), newest first, at most maxRows.
        /// </summary>
        public DataTable GetSourceStatusHistory(string sourceId, DateTime? fromTime, DateTime? toTime, int maxRows)
        {
            return _db.ExecuteStoredProcedure("REF.XmlSourceStatus_GetHistory", new List<Parameter>
            {
                In("SourceId", string.IsNullOrWhiteSpace(sourceId) ? null : sourceId), In("FromTime", fromTime), In("ToTime", toTime), In("MaxRows", maxRows)
            });
        }
    }
}
