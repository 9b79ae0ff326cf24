using System.Data;
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// The broker's settings (table XmlSettings, name/value rows) over its own "REF" connection.
    /// Dispose the instance to close it.
    /// </summary>
    public class XmlSettingsDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<XmlSettingsDAL> _log;

        /// <summary>The settings the dashboard may change.</summary>
        public static readonly string[] Editable = { "XML_SOURCE_FAILURE_THRESHOLD", "XML_FILES_RETENTION_DAYS", "XML_SERVICE_SILENCE_SECONDS" };

        public void Dispose() { _db.Dispose(); }
        public XmlSettingsDAL(ILogger<XmlSettingsDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        private static Parameter In(string name, object value) => new Parameter { InputDirection = true, Name = name, value = value };

        /// <summary>
        /// The editable settings by name; one not stored yet has a null value.
        /// </summary>
        public Dictionary<string, string> GetEditableSettings()
        {
            var stored = _db.ExecuteStoredProcedure("REF.XmlSettings_Get", new List<Parameter>()).AsEnumerable()
                .ToDictionary(r => r.Field<string>("SettingName"), r => r.Field<string>("SettingValue"), StringComparer.OrdinalIgnoreCase);
            return Editable.ToDictionary(n => n, n => stored.GetValueOrDefault(n));
        }

        /// <summary>
        /// The longest loop time in the latest reports of the feeds, null when none reported one.
        /// </summary>
        public int? GetSlowestLoopSeconds()
        {
            return _db.ExecuteStoredProcedure("REF.XmlSourceStatus_GetLatest", new List<Parameter>()).AsEnumerable()
                .Where(r => r["LoopSeconds"] != DBNull.Value)
                .Select(r => (int?)Convert.ToInt32(r["LoopSeconds"]))
                .Max();
        }

        /// <summary>
        /// The archived messages older than the given number of days.
        /// </summary>
        public int CountXmlFilesToPurge(int days)
        {
            var table = _db.ExecuteStoredProcedure("REF.XmlFiles_CountToPurge", new List<Parameter> { In("Days", days) });
            return Convert.ToInt32(table.Rows[0]["FileCount"]);
        }

        public void SetSetting(string settingName, string value)
        {
            _db.ExecuteStoredProcedure("REF.XmlSettings_Set", new List<Parameter> { In("SettingName", settingName), In("SettingValue", value) });
            _log.LogInformation("Broker setting {SettingName} set to {Value}", settingName, value);
        }
    }
}
