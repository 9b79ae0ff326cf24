using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MES.Framework.API.REF;
using MES.Framework.API.REF.FormModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class BrokerController : ControllerWithLogs
    {
        private readonly MessageBrokerService broker;
        private readonly XmlArchiveDAL archive;
        private readonly XmlSettingsDAL settings;

        public BrokerController(
            ILogger<BrokerController> logger,
            MessageBrokerService broker,
            XmlArchiveDAL archive,
            XmlSettingsDAL settings,
            WELSAVAN.Core.API.Services.IExecutionService ExecutionService)
        {
            executionService = ExecutionService;
            log = logger;
            this.broker = broker;
            this.archive = archive;
            this.settings = settings;
        }

        // ── PRODUCER ENDPOINTS ────────────────────────────────────────────────

        /// <summary>
        /// Archives and processes an incoming XML message.
        /// The Broker.WriteXmlMessage permission must exist.
        /// </summary>
        [Authorize]
        [HttpPost("message")]
        public IActionResult WriteXmlMessage([FromBody] XmlMessageModel xmlModel)
        {
            try
            {
                var permission = HasPermission("Broker.WriteXmlMessage");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                XmlArchiveDAL.ArchivedMessage archived = null;
                try
                {
                    // Archiving runs before processing so that the record exists even if
                    // processing later throws.
                    archived = archive.Insert(xmlModel.message, xmlModel.sourceId);
                }
                catch (Exception ex)
                {
                    // Archiving must never block processing. If the archive is
                    // unavailable the message is still processed and an error
                    // is logged.
                    log.LogError(ex, "Could not archive the incoming XML message");
                }

                var response = broker.ProcessXmlMessage(xmlModel.message);

                // A failed completion of the archived record must not
                // change what is reported for the message itself.
                if (archived != null && archived.XmlFileId > 0)
                {
                    try
                    {
                        archive.Complete(archived.XmlFileId, archived.EventName,
                            response.Success, response.Result);
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Could not complete the archived XML message");
                    }
                }

                return Ok(response);
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Receives the liveness report of a feed, including whether its
        /// source is readable. The Broker.WriteXmlSourceStatus permission
        /// must exist.
        /// </summary>
        [Authorize]
        [HttpPost("source-status")]
        public IActionResult WriteXmlSourceStatus([FromBody] XmlSourceStatusModel model)
        {
            try
            {
                var permission = HasPermission("Broker.WriteXmlSourceStatus");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                // The null-conditional also covers a missing body, which returns 400 instead of
                // throwing.
                if (string.IsNullOrWhiteSpace(model?.sourceId))
                    return BadRequest(new { Message = "sourceId is required" });

                archive.ReportSourceStatus(model.sourceId, model.sourceName,
                  model.isReadable, model.lastError, model.loopSeconds);

                return Ok(new { result = true });
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        // ── DASHBOARD ENDPOINTS ───────────────────────────────────────────────

        /// <summary>
        /// Returns the latest liveness report for every feed.
        /// The Broker.GetStatus permission must exist.
        /// </summary>
        [Authorize]
        [HttpGet("source-status")]
        public IActionResult GetXmlSourceStatus()
        {
            try
            {
                var permission = HasPermission("Broker.GetStatus");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                return Ok(Rows(archive.GetSourceStatus()));
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Returns the history of liveness reports for a feed, limited by
        /// time range and row count. The Broker.GetStatus permission must
        /// exist.
        /// </summary>
        [Authorize]
        [HttpGet("source-status/history")]
        public IActionResult GetXmlSourceStatusHistory(string sourceId, DateTime? fromTime, DateTime? toTime, int maxRows = 200)
        {
            try
            {
                var permission = HasPermission("Broker.GetStatus");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                return Ok(Rows(archive.GetSourceStatusHistory(sourceId, fromTime, toTime, maxRows)));
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Returns archived XML messages for the dashboard together with the
        /// total count. The Broker.ReadXmlMessages permission must exist.
        /// </summary>
        [Authorize]
        [HttpGet("messages")]
        public IActionResult GetXmlMessages(DateTime? fromReceivedAt, DateTime? toReceivedAt, int maxRows = 5000)
        {
            try
            {
                var permission = HasPermission("Broker.ReadXmlMessages");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                // Both ends of the range are normalised to UTC before querying, so a bare
                // timestamp from the client is taken as UTC whatever the host's time zone.
                DataTable result = archive.GetMessages(
                    AsUtc(fromReceivedAt), AsUtc(toReceivedAt), maxRows);

                // The dashboard reads TotalCount from the first row, so every row returned by
                // GetMessages carries the same total alongside the page it belongs to. With zero
                // rows there is no row to read, hence the fallback to 0.
                int totalCount = result.Rows.Count > 0
                    ? Convert.ToInt32(result.Rows[0]["TotalCount"])
                    : 0; // empty result set

                return Ok(new
                {
                    messages = Rows(result),
                    totalCount
                });
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Returns one archived message for the dashboard's detail dialog.
        /// The Broker.ReadXmlMessages permission must exist.
        /// </summary>
        [Authorize]
        [HttpGet("messages/{id}")]
        public IActionResult GetXmlMessageById(long id)
        {
            try
            {
                var permission = HasPermission("Broker.ReadXmlMessages");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                var rows = Rows(archive.GetMessageById(id));
                // An id that matches nothing returns 404 instead of an empty object.
                if (rows.Count == 0)
                    return NotFound(new { Message = $"XML message {id} not found" });

                return Ok(rows[0]);
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        // ── SETTINGS ENDPOINTS ────────────────────────────────────────────────

        /// <summary>
        /// Returns the editable broker settings and the slowest loop time
        /// reported by a feed. The Broker.GetSettings permission must exist.
        /// </summary>
        [Authorize]
        [HttpGet("settings")]
        public IActionResult GetXmlSettings()
        {
            try
            {
                var permission = HasPermission("Broker.GetSettings");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                return Ok(new
                {
                    settings = settings.GetEditableSettings(),
                    slowestLoopSeconds = settings.GetSlowestLoopSeconds()
                });
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Counts the XmlFiles rows that would be removed if retention were
        /// the supplied number of days. Evaluated against the requested value
        /// rather than the stored one, so the figure shown while someone is
        /// changing the setting matches the result of saving. The
        /// Broker.GetSettings permission must exist.
        /// </summary>
        [Authorize]
        [HttpGet("settings/purge-impact")]
        public IActionResult GetPurgeImpact([FromQuery] int days)
        {
            try
            {
                var permission = HasPermission("Broker.GetSettings");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                // Zero or negative retention is refused here with the same lower bound that
                // ValidateSetting applies when the value is saved.
                if (days < 1)
                    return BadRequest(new { Message = "days must be 1 or greater" });

                return Ok(settings.CountXmlFilesToPurge(days));
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Updates one of the editable broker settings.
        /// The Broker.SetSetting permission must exist.
        /// </summary>
        [Authorize]
        [HttpPost("settings")]
        public IActionResult SetXmlSetting([FromBody] XmlSettingModel model)
        {
            try
            {
                var permission = HasPermission("Broker.SetSetting");
                if (!permission.Value)
                    return Unauthorized(new { Message = permission.Message });

                string problem = ValidateSetting(model);
                if (problem != null)
                    return BadRequest(new { Message = problem });

                // The name is stored under its canonical Editable entry and the value is trimmed,
                // so " 30 " is stored as "30".
                string name = XmlSettingsDAL.Editable.First(n =>
                    string.Equals(n, model.settingName.Trim(), StringComparison.OrdinalIgnoreCase));
                settings.SetSetting(name, model.value.Trim());
                return Ok(new { result = true });
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }

        /// <summary>
        /// Checks a setting against the names it may have and the values it
        /// may take. Returns null when valid.
        /// </summary>
        private string ValidateSetting(XmlSettingModel model)
        {
            if (model == null || string.IsNullOrWhiteSpace(model.settingName))
                return "settingName is required";

            // The stored name is the canonical entry from Editable, not the caller's spelling, so
            // "xml_files_retention_days" is saved under its listed casing and matches the switch
            // cases below.
            string name = XmlSettingsDAL.Editable.FirstOrDefault(n =>
                string.Equals(n, model.settingName.Trim(), StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return $"{model.settingName} is not an editable setting";

            // Every editable setting is numeric, so a value that does not parse as an int is
            // rejected before any range check. A null value is treated as empty and fails here.
            if (!int.TryParse((model.value ?? "").Trim(), out int value))
                return "value must be a whole number";

            switch (name)
            {
                case "XML_SOURCE_FAILURE_THRESHOLD":
                    if (value < 1) return "The failure threshold must be 1 or greater";
                    break;
                case "XML_FILES_RETENTION_DAYS":
                    if (value < 1) return "Retention must be 1 day or greater";
                    break;
                // The floor is the detector's run interval, because a shorter threshold could not
                // be observed between runs.
                case "XML_SERVICE_SILENCE_SECONDS":
                    if (value < 60)
                        return "The silence threshold must be at least 60 seconds, "
                            + "which is how often the detector job runs";
                    // A slower feed can be legitimately silent for longer, so
                    // flooring against the fixed minute would still flag it.
                    int? loop = settings.GetSlowestLoopSeconds();
                    // With a reported loop of 40 s the floor becomes 120 s, so 100 is rejected
                    // even though it passes the fixed 60 s minimum. With no loop reported, only
                    // the 60 s minimum applies.
                    if (loop.HasValue && value < loop.Value * 3)
                        return $"The silence threshold must be at least {loop.Value * 3} seconds, "
                            + $"three times the {loop.Value} s loop the feed reports";
                    break;
            }
            return null;
        }

        /// <summary>
        /// Treats a DateTime with no declared Kind as UTC and converts any
        /// other to UTC. DateTime.Kind.Unspecified would otherwise be taken
        /// as local time, which varies by host.
        /// </summary>
        private static DateTime? AsUtc(DateTime? value) =>
            value.HasValue
                ? value.Value.Kind == DateTimeKind.Unspecified
                    ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)
                    : value.Value.ToUniversalTime()
                : null;

        /// <summary>
        /// Converts a DataTable into a list of dictionaries, one per row.
        /// DBNull becomes null so the client sees proper nulls.
        /// </summary>
        private static List<Dictionary<string, object>> Rows(DataTable table)
        {
            var rows = new List<Dictionary<string, object>>();
            // A null table yields an empty list, so callers always serialise an array.
            if (table == null) return rows;

            foreach (DataRow row in table.Rows)
            {
                var entry = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                    entry[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
                rows.Add(entry);
            }
            return rows;
        }
    }
}
