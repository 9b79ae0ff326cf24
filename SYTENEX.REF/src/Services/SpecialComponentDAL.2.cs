/*
 * Reads special components, takes parts out of service, edits refurbishment records and reports
 * permanent lining status, all through one REF database connection opened in the constructor.
 * Every method shares that connection, so a failure to open it leaves the whole object unusable.
 * Taking parts out of service splits the comma-separated ids and, for each part, inserts a
 * refurbishment row and logs a part event. The permanent lining report pairs each status row with
 * the last task read from its tundish's components JSON. TakePartOutOfService and
 * UpdateRefurbishment log any exception and return an unsuccessful ActionResponse instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WELSAVAN.Core.API.Services;
using bravilor;

namespace SYTENEX.REF.Services
{
    public class SpecialComponentDAL
    {
        /// <summary>
        /// Component type id used to pick the permanent lining entry out of a tundish's Components
        /// JSON array.
        /// </summary>
        private const int PermanentLiningComponentTypeId = 301;
        private readonly Database           _db;
        private readonly IConfiguration     _cfg;
        private readonly ILogger<SpecialComponentDAL> _log;

        private readonly IExecutionService   _executionService;

        public SpecialComponentDAL(ILogger<SpecialComponentDAL> logger, IConfiguration configuration,
                        IExecutionService executionService)
        {
            // One connection is created and opened here and kept for the object's lifetime.
            _db   = new Database();
            _cfg  = configuration;
            _executionService = executionService;
            _log  = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public List<SpecialComponentDTO> GetSpecialComponents(int? tundishId)
        {
            // With an id, only view rows whose RootId equals it are returned; without one, every
            // row is returned.
            if (tundishId.HasValue)
            {
                var ret = vSpecialComponent.SelectMany(_db, $"RootId = {tundishId.Value}")
                    .Select(z => new SpecialComponentDTO(z)).ToList();
                return ret;
            }
            else
            {
                var ret = vSpecialComponent.SelectMany(_db).Select(z => new SpecialComponentDTO(z)).ToList();
                return ret;
            }
        }

        public ActionResponse TakePartsOutOfService(string partsCsv, string workersCsv, string comments, string source)
        {
            if (string.IsNullOrWhiteSpace(partsCsv))
            {
                return new ActionResponse { Success = false, Result = "At least one part is required" };
            }
            if (string.IsNullOrWhiteSpace(workersCsv))
            {
                return new ActionResponse { Success = false, Result = "At least one operator is required" };
            }
            // A null comment becomes empty so the inserted row and the event text never hold null.
            if (comments == null)
            {
                comments = string.Empty;
            }

            // Each comma-separated piece must parse as an int, so "5,7" gives [5, 7]; a piece that
            // is not an integer, as in "5,,7", makes int.Parse throw, and nothing here catches it.
            List<int> partIds = partsCsv.Split(',').Select(int.Parse).ToList();
            List<int> workers = workersCsv.Split(',').Select(int.Parse).ToList();

            // Parts are handled in order and the loop stops at the first failure, so parts
            // processed earlier keep their new refurbishment rows.
            foreach (int partId in partIds)
            {
                ActionResponse result = TakePartOutOfService(partId, workers, comments, source);
                if (!result.Success)
                {
                    return result;
                }
            }

            return new ActionResponse { Success = true, Result = "Parts taken out of service" };
        }

        public ActionResponse TakePartOutOfService(int partId, List<int> workers, string comments, string source)
        {
            try
            {
                var part = Part.SelectOne(_db, partId);
                if (part == null)
                {
                    return new ActionResponse { Success = false, Result = $"Part {partId} not found" };
                }

                var refurb = new PartRefurbishment(_db);
                refurb.PartId = part.PartId;
                // Only the first worker is recorded; the blank check in the caller ensures the
                // list is not empty.
                refurb.RefurbishRequiredByWorkerId = workers.FirstOrDefault();
                refurb.RefurbishRequiredDate = DateTime.Now;
                refurb.Comments = comments;
                refurb.Insert();

                // The event records the part name, the comments and the calling source in its
                // text.
                Helpers.LogPartEvent(_db, part, PartEventTypeEnum.ChangeState, $"Change Part {part.PartName} state to OOS with Comments: {comments} by {source}", "");

                return new ActionResponse { Success = true, Result = null };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $" Error in Change Part State");
                return new ActionResponse { Success = false, Result = $"set Part {partId} to OOS with Comments: {comments} error {ex.Message}" };
            }
        }

        public ActionResponse UpdateRefurbishment(int? partId, int? partRefurbishmentId, ChangePartRefurbishment model, string source)
        {
            try
            {
                Part part = null;
                PartRefurbishment refurb = null;
                // A given partId takes precedence, and partRefurbishmentId is used only when
                // partId is null.
                if (partId != null)
                {
                    part = Part.SelectOne(_db, partId.Value);
                    if (part == null)
                    {
                        return new ActionResponse { Success = false, Result = $"Part {partId} not found" };
                    }
                    // Picks the part's newest refurbishment by RefurbishRequiredDate, limited to
                    // one row.
                    refurb = PartRefurbishment.SelectMany(_db,$"PartId = {partId.Value}", "RefurbishRequiredDate desc", 1).FirstOrDefault();
                }
                else if (partRefurbishmentId != null)
                {
                    refurb = PartRefurbishment.SelectMany(_db, $"PartRefurbishmentId = {partRefurbishmentId.Value}").FirstOrDefault();
                }
                else
                {
                    return new ActionResponse { Success = false, Result = "PartId and PartRefurbishmentId are null. Can't find Part or PartRefurbishment" };
                }

                // Each listed field is overwritten from the model, replacing whatever the row
                // held; a null model throws here and ends in the catch below.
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
                    return new ActionResponse { Success = true, Result = $"Part Refurbishment Updated" };
                }

                // Reached when the lookup found no refurbishment row, including a part that exists
                // but has none.
                return new ActionResponse { Success = false, Result = $"Could not find Refurbishment to change" };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $" Error in Change Part State");
                // model is read with ?. because a null model is one way to reach this handler.
                return new ActionResponse { Success = false, Result = $"set Part {partId} to OOS with Comments: {model?.Comments} error {ex.Message}" };
            }
        }

        public ActionResponse GetPermanentLiningParts()
        {
            List<vPLStatus> plStatuses = vPLStatus.SelectMany(_db);
            List<int> rootIds = plStatuses.Select(pl => pl.RootId).Distinct().ToList();
            var lastTaskByRootId = new Dictionary<int, string>();
            // Skipping the lookup when there are no statuses avoids building an empty "RootId IN
            // ()" filter.
            if (rootIds.Count > 0)
            {
                List<vTundish> tundishes = vTundish.SelectMany(_db, "RootId IN (" + string.Join(",", rootIds) + ")");
                // ToDictionary throws if two tundish rows share a RootId.
                lastTaskByRootId = tundishes.ToDictionary(
                    tundish => tundish.RootId,
                    tundish => ExtractPermanentLiningLastTask(tundish.Components));
            }
            // Statuses whose tundish was not found or has no last task get null.
            List<PermanentLiningStatusDTO> ret = plStatuses.Select(pl => new PermanentLiningStatusDTO(pl, lastTaskByRootId.GetValueOrDefault(pl.RootId))).ToList();

            return new ActionResponse { Success = true, Result = ret };
        }

        /// <summary>
        /// Returns the LastTask of the first component with the permanent lining type id as compact
        /// JSON, so [{"ComponentTypeId":301,"LastTask":{"A":1}}] gives {"A":1}; blank input, no
        /// match, a JSON null or unparsable text gives null.
        /// </summary>
        private static string ExtractPermanentLiningLastTask(string componentsJson)
        {
            if (string.IsNullOrWhiteSpace(componentsJson))
            {
                return null;
            }

            try
            {
                JArray components = JArray.Parse(componentsJson);
                JToken component = components.FirstOrDefault(component => (int?)component["ComponentTypeId"] == PermanentLiningComponentTypeId);
                JToken lastTask = component?["LastTask"];
                return lastTask == null || lastTask.Type == JTokenType.Null ? null : lastTask.ToString(Formatting.None);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public ActionResponse GetPermanentLiningRefurbishment(int tundishId)
        {
            // Rows without LiningInstalledDate sort first, then the latest RefurbishRequiredDate,
            // then the highest id, and only the top row is taken.
            PLRefurbishment model = PLRefurbishment.SelectMany(
                _db,
                $"TundishId = {tundishId}",
                "CASE WHEN LiningInstalledDate IS NULL THEN 0 ELSE 1 END, RefurbishRequiredDate desc, PLRefurbishmentId desc",
                1).FirstOrDefault();

            // Success is true even when no row matched and the result is null.
            return new ActionResponse { Success = true, Result = model };
        }
    }
}
