/*
 * Reads and updates refurbishment data for tundish parts through one database connection, which is
 * opened from the "REF" connection string when the instance is built and closed by Dispose. Taking
 * parts out of service validates and parses comma-separated part and worker ids. It then handles
 * each part in turn: it inserts a PartRefurbishment row and logs a state-change event.
 * UpdateRefurbishment finds an existing refurbishment row, either through its part or directly by
 * id, and overwrites it. The permanent lining reports merge status rows with the LastTask pulled
 * from each tundish's Components JSON, or return the single most relevant PLRefurbishment row for
 * one tundish.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using MES.Framework.Shared.REF.QueryModels;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using SYTENEX.REF.Models.Mapping;
using SYTENEX.REF.Models;
using bravilor;
using Utilities.Extensions;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Handles <see cref="SYTENEX.REF.Models.SpecialComponent"/> 
    /// </summary>
    public class SpecialComponentDAL : IDisposable
    {
        /// <summary>
        /// The ComponentTypeId value that marks the permanent lining entry inside a tundish's
        /// Components JSON array; only ExtractPermanentLiningLastTask compares against it.
        /// </summary>
        private const int PermanentLiningComponentTypeId = 301;
        /// <summary>
        /// Every method shares this connection. It stays open from the constructor until Dispose,
        /// so callers must dispose the instance.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<SpecialComponentDAL> _log;
        private readonly IExecutionService _executionService;
        public void Dispose()
        {
            _db.Dispose();
        }
        public SpecialComponentDAL(ILogger<SpecialComponentDAL> logger, IConfiguration configuration, IExecutionService executionService)
        {
            _db = new();
            _cfg = configuration;
            _executionService = executionService;
            _log = logger;

            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        /// <summary>
        /// A null tundishId returns every vSpecialComponent row; otherwise only the rows whose
        /// RootId equals it are returned.
        /// </summary>
        public List<SpecialComponentDTO> GetSpecialComponents(int? tundishId)
        {
            if (tundishId != null)
                return vSpecialComponent.SelectMany(_db, $"RootId = {tundishId.Value}")
                    .Select(z => new SpecialComponentDTO(z)).ToList();
            else
                return vSpecialComponent.SelectMany(_db).Select(z => new SpecialComponentDTO(z)).ToList();
        }
        /// <summary>
        /// Validation failures return Success false without any database work. A non-numeric entry
        /// in either list makes int.Parse throw outside any try, so the exception reaches the
        /// caller. For example, "4,7" becomes ids [4, 7].
        /// </summary>
        public ActionResponse TakePartsOutOfService(string partsCsv, string workersCsv, string comments,string source)
        {
            if (string.IsNullOrWhiteSpace(partsCsv))
            {
                return new () { Success = false, Result = "At least one part is required" };
            }
            if (string.IsNullOrWhiteSpace(workersCsv))
            {
                return new () { Success = false, Result = "At least one operator is required" };
            }
            // Null comments become empty, so the inserted row and the event text always carry a
            // string.
            if (comments == null) comments = string.Empty;
            var ids = partsCsv.Split(',').Select(int.Parse).ToList();
            var workers = workersCsv.Split(',').Select(int.Parse).ToList();
            // Parts are processed one by one and the first failure is returned at once. Parts
            // handled before it keep their inserted rows and logged events.
            foreach (var id in ids)
            {
                var response = TakePartOutOfService(id, workers, comments, source);
                if (response.Success == false)
                    return response;
            }

            return new() { Success = true, Result = "Parts taken out of service" };
        }

        /// <summary>
        /// Inserts the refurbishment row first and logs the part event only after that. If the
        /// insert throws, no event is written and the catch turns the exception into a failed
        /// response.
        /// </summary>
        public ActionResponse TakePartOutOfService(int partId,List<int> workers,string comments,string source)
        {
            try
            {
                var part = Part.SelectOne(_db,partId);
                if (part == null)
                {
                    return new ActionResponse
                                { Success = false, Result = $"Part {partId} not found" };
                }
                var refurb = new PartRefurbishment(_db);
                refurb.PartId = part.PartId;
                // Only the first worker id is stored. For an empty list, FirstOrDefault gives 0.
                refurb.RefurbishRequiredByWorkerId = workers.FirstOrDefault();
                refurb.RefurbishRequiredDate = DateTime.Now;
                refurb.Comments = comments;
                refurb.Insert();

                Helpers.LogPartEvent(_db, part, PartEventTypeEnum.ChangeState,
                    $"Change Part {part.PartName} state to OOS with Comments: {comments} by {source}");
                return new ActionResponse
                            { Success = true, Result = null };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, " Error in Change Part State");
                return new ActionResponse
                            { Success = false, Result = $"set Part {partId} to OOS with Comments: {comments} error {ex.Message}" };
            }
        }

        /// <summary>
        /// When partId is given it takes precedence, and partRefurbishmentId is ignored. In that
        /// case the part must exist, and its most recent refurbishment by RefurbishRequiredDate is
        /// the one updated.
        /// </summary>
        public ActionResponse UpdateRefurbishment(int? partId, int? partRefurbishmentId, ChangePartRefurbishment model,string source)
        {
            try
            {
                Part part = null;
                PartRefurbishment refurb = null;
                if (partId != null)
                {
                    part = Part.SelectOne(_db,partId.Value);
                    if (part == null)
                    {
                        return new ActionResponse
                                    { Success = false, Result = $"Part {partId} not found" };
                    }
                    // Sorting descending with a limit of 1 picks the latest request. If the part
                    // has no refurbishment rows, refurb stays null and the method reports failure
                    // below.
                    refurb = SYTENEX.REF.Models.PartRefurbishment.SelectMany(_db,$"PartId = {partId.Value}", "RefurbishRequiredDate desc", 1).FirstOrDefault();
                }
                else if (partRefurbishmentId != null)
                {
                    refurb = PartRefurbishment.SelectMany(_db,$"PartRefurbishmentId = {partRefurbishmentId.Value}" ).FirstOrDefault();
                }
                else
                {
                    return new ActionResponse
                                { Success = false, Result = $"PartId and PartRefurbishmentId are null. Can't find Part or PartRefurbishment" };
                }

                // Every field is copied from the model as given, so a null in the model clears the
                // stored value.
                if (refurb != null)
                {
                    refurb.RefurbishVendorId = model.RefurbishVendorId;
                    refurb.RefurbishRequiredDate = model.RefurbishRequiredDate;
                    refurb.RefurbishRequiredByWorkerId = model.RefurbishRequiredByWorkerId;
                    refurb.RefurbishVendorId = model.RefurbishVendorId;
                    refurb.DepartureDate = model.DepartureDate;
                    refurb.EstimatedArrivalDate = model.EstimatedArrivalDate;
                    refurb.ArrivalDate = model.ArrivalDate;
                    refurb.Comments = model.Comments;
                    refurb.Update();
                    return new ActionResponse
                                { Success = true, Result = $"Part Refurbishment Updated" };
                }
                else
                {
                    return new ActionResponse
                                { Success = false, Result = $"Could not find Refurbishment to change" };

                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, " Error in Change Part State");
                return new ActionResponse
                            { Success = false, Result = $"set Part {partId} to OOS with Comments: {model?.Comments} error {ex.Message}" };
            }
        }

        /// <summary>
        /// Always returns Success true. When a tundish has no matching vTundish row, or no
        /// permanent lining task, its status carries a null last task.
        /// </summary>
        public ActionResponse GetPermanentLiningParts()
        {
            var statuses = vPLStatus.SelectMany(_db);
            // Distinct RootIds are collected so that all tundishes load in one query. For example,
            // statuses with RootIds 3, 3 and 8 give the filter "3,8".
            var rootIds = statuses
                .Select(pl => pl.RootId)
                .Distinct()
                .ToList();

            var lastTaskByRootId = new Dictionary<int, string>();
            // When there are no status rows, the query is skipped because an empty IN list would
            // not be valid SQL.
            if (rootIds.Count > 0)
            {
                var rootIdFilter = string.Join(",", rootIds);
                var tundishes = vTundish.SelectMany(_db, $"RootId IN ({rootIdFilter})");
                // ToDictionary requires at most one vTundish row per RootId; a repeated RootId
                // throws ArgumentException.
                lastTaskByRootId = tundishes.ToDictionary(
                    tundish => tundish.RootId,
                    tundish => ExtractPermanentLiningLastTask(tundish.Components));
            }

            var data = statuses
                .Select(pl => new PermanentLiningStatusDTO(pl, lastTaskByRootId.GetValueOrDefault(pl.RootId)))
                .ToList();
            return new ActionResponse() { Success = true, Result = data };
        }

        /// <summary>
        /// Returns null for blank input, JSON that is not a valid array, no permanent lining
        /// component, or a missing or JSON-null LastTask. Otherwise it returns LastTask as compact
        /// JSON text. For example, a LastTask object comes back as its unindented JSON, and a
        /// string value comes back quoted.
        /// </summary>
        private static string ExtractPermanentLiningLastTask(string? componentsJson)
        {
            if (string.IsNullOrWhiteSpace(componentsJson))
            {
                return null;
            }

            try
            {
                var components = Newtonsoft.Json.Linq.JArray.Parse(componentsJson);
                // A component without ComponentTypeId yields null, which never equals the
                // constant, so that component is skipped.
                var permanentLining = components.FirstOrDefault(component =>
                    component["ComponentTypeId"]?.Value<int?>() == PermanentLiningComponentTypeId);
                var lastTask = permanentLining?["LastTask"];
                return lastTask == null || lastTask.Type == Newtonsoft.Json.Linq.JTokenType.Null
                    ? null
                    : lastTask.ToString(Newtonsoft.Json.Formatting.None);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        public ActionResponse GetPermanentLiningRefurbishment(int tundishId)
        {
            // Rows with no LiningInstalledDate sort first (key 0), then rows with the newest
            // RefurbishRequiredDate, then the highest id; one row is taken. If the tundish has no
            // rows, Result is null but Success is still true.
            var data = PLRefurbishment.SelectMany(_db, $"TundishId = {tundishId}", "CASE WHEN LiningInstalledDate IS NULL THEN 0 ELSE 1 END, RefurbishRequiredDate desc, PLRefurbishmentId desc", 1).FirstOrDefault();
            return new ActionResponse() { Success = true, Result = data };
        }
    }

}
