/*
 * Keeps every heat row in step with what the plant reports and what users edit, and returns the
 * read models the schedule and ladle screens use. Each public method loads heats, ladles (roots)
 * and locations through one shared Database connection. It changes the row and saves it, then
 * recomputes ladle metrics and dress cache from the affected timestamp, and finally writes heat
 * and root event log entries. Ladle assignment and ladle close both go through the private
 * source-event helpers, which keep one SourceEvent per heat and ladle at the ladle close time. The
 * XML methods resolve names to ids and then call the same id-based methods, so both paths share
 * one set of rules.
 */
using CommonLibrary.Database;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;
using bravilor;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// One instance holds one open connection for its whole lifetime, and every query and update in
    /// it runs on that connection until Dispose closes it.
    /// </summary>
    public class HeatDAL : IDisposable
    {
        /// <summary>
        /// The Database object which performs actual database CRUD
        /// </summary>
        private readonly Database _db;

        /// <summary>
        /// IConfiguration which allows us access to appsettings.json
        /// </summary>
        private readonly IConfiguration _cfg;
        private readonly ILogger<HeatDAL> _log;
        /// <summary>
        /// Used only to resolve TaskGroupInstanceDAL when a closed heat is bumped out of a ladle by
        /// a collision, so that DAL is created only on that path.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// IDisposable implementation, dispose _db if necessary.
        /// </summary>
        public void Dispose()
        {
            // Closes the connection opened in the constructor; no method should be called on this
            // instance afterwards.
            _db.Dispose();
        }

        /// <summary>
        /// Constructor, opens the REF database connection
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <param name="configuration">IConfiguration object</param>
        /// <param name="serviceProvider">Service provider</param>
        public HeatDAL(ILogger<HeatDAL> logger, IConfiguration configuration, IServiceProvider serviceProvider)
        {
            this._db = new Database();
            this._cfg = configuration;
            this._serviceProvider = serviceProvider;

            this._log = logger;

            // The connection is opened here rather than per call, so a wrong or missing "REF"
            // connection string shows up when the DAL is constructed, not on the first query.
            this._db.OpenWithLogging(this._cfg.GetConnectionString("REF")!);

        }

        /// <summary>
        /// Every name that goes into a quoted WHERE literal passes through here. Doubling the
        /// single quote keeps the value inside the literal, so "O'Neil" becomes "O''Neil". A null
        /// value becomes an empty string.
        /// </summary>
        private static string EscapeSql(string? value)
        {
            return value?.Replace("'", "''") ?? "";
        }

        /// <summary>
        /// Idempotent entry used by the XML paths: if a heat with this exact name exists, its id is
        /// returned with Success true and nothing is written; otherwise Create inserts it and logs
        /// the creation.
        /// </summary>
        public ActionResponse CreateOrFirst(string heatName, string source)
        {
            var heat= Heat.SelectMany(_db, $"HeatName = '{EscapeSql(heatName)}'").FirstOrDefault();
            if(heat != null )
            {
                return new ActionResponse { Success = true, Result = heat.HeatId };
            }
            else
            {
                return Create(heatName,source);
            } 
        }

        /// <summary>
        /// Create new Heat
        /// </summary>
        /// <param name="heatName"></param>
        /// <returns></returns>        
        public ActionResponse Create(string heatName,string source)
        {
            var heats = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'");
            if (heats.Count > 0)
            {
                return new ActionResponse { Success = false, Result = "Heat " + heatName + " already exists" };
            }
            var heat = new Heat(_db);
            heat.HeatName = heatName;
            heat.SortOrder = GetNextSortOrder();

            InsertResults insertResults = heat.Insert();
            // If the insert did not return a usable identity, the call fails before any event is
            // logged, so the event log never references a heat without an id.
            if (!insertResults.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = "Heat " + heatName + " can not be created (Identity)" };
            }
            int heatID = insertResults.Identity32!.Value;
            // The event is logged against the in-memory object, given the id the insert returned.
            heat.HeatId = heatID;
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, " Heat " + heat.HeatName + " created by " + source, "", "", "", "");
            return new ActionResponse { Success = true, Result = heatID };
        }
        /// <summary>
        /// Deletes a Heat that was not yet created in EAFStartTime
        /// </summary>
        /// <param name="heatId"></param>
        /// <returns></returns>
        public ActionResponse DeleteHeat(int heatId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            var heatExist = vHeat.SelectMany(_db, $"HeatId = {heat.HeatId}").FirstOrDefault(); //Test for permissions  
            if (heatExist == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist 2" };
            }
            if (heat.EAFStartTime != null) //Already been worked on, can not delete, just hide
            {
                // Hidden heats drop out of the "latest" view in GetLadleHeats, which filters on
                // Hidden = 0, but their rows and events remain.
                heat.Hidden = true;
                heat.Update();
                Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Delete, " Heat " + heat.HeatName + " hidden by " + source);
                return new ActionResponse { Success = true, Result = null };
            }

            var workers = HeatWorker.Delete(_db, $"HeatId={heat.HeatId}"); //Delete the Operators (from heat) first
            heat.Delete();
            // Source events are removed by Identifier alone, so the heat's events on every ladle
            // it was linked to are deleted, not just the current ladle's.
            var sourceEvents = SourceEvent.Delete(_db, $"identifier={heat.HeatId}");
            // Only a heat that had a ladle close time can have contributed to ladle metrics and
            // the dress cache, so only then are both recomputed from that close time onward.
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
                Helpers.UpdateDressCache(_db, heat.LadleId, heat.LadleCloseTime);

            }
            // Logged after the delete, using the in-memory copy, so the event still carries the
            // heat's name.
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Delete, " Heat " + heat.HeatName + " deleted by " + source);
            return new ActionResponse { Success = true, Result = null };
        }



        /// <summary>
        /// Detaches a heat's source event from a ladle and keeps that ladle's task group instances.
        /// Each TGI tied to the event is moved to the ladle's previous source event (the latest one
        /// before this event's timestamp). If the previous event already has a TGI for the same
        /// task group, the moved one is deleted instead, so each event keeps at most one TGI per
        /// group. Dress cache rows pointing at the event are removed, and the ladle metrics are
        /// then recomputed from the earliest affected time.
        /// </summary>
        private ActionResponse RemoveSourceEventForLadle(int? rootId, int heatId)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"Heat with HeatId {heatId} not found. Couldn't remove Source Event" };
            }

            var sourceEvent = SourceEvent.SelectMany(_db, $"Identifier = {heat.HeatId} and RootId = {rootId}").FirstOrDefault();
            if (sourceEvent != null)
            {
                // Starts at the removed event's time and is lowered only when a TGI is moved to an
                // earlier event. Example: the removed event is at 10:00 and its predecessor at 08:00;
                // after a move, metrics are rebuilt from 08:00. If no TGI is moved, they are
                // rebuilt from 10:00.
                var removedSourceEventTimestamp = sourceEvent.Timestamp;
                var tgis = TaskGroupInstance.SelectMany(_db, $"SourceEventId={sourceEvent.SourceEventId}");
                if (tgis != null)
                {
                    foreach (var tgi in tgis)
                    {
                        // The predecessor lookup depends only on the root and the removed event's
                        // timestamp, so every TGI in the loop is compared against the same
                        // previous event.
                        var previousSourceEvent = SourceEvent.SelectMany(_db, $"RootId = {rootId} and [Timestamp]<'{sourceEvent.Timestamp}'", "Timestamp desc").FirstOrDefault();
                        if (previousSourceEvent == null)
                        {
                            _log.LogWarning($"TGI {tgi.TaskGroupInstanceId} was deleted because there was no previous Source Event");
                            tgi.Delete();
                            continue;
                        }
                        var existingTgi = TaskGroupInstance.SelectMany(_db, $"SourceEventId={previousSourceEvent.SourceEventId} and TaskGroupId={tgi.TaskGroupId}").FirstOrDefault();
                        if (existingTgi == null)
                        {
                            tgi.SourceEventId = previousSourceEvent.SourceEventId;
                            tgi.Update();
                            if (previousSourceEvent.Timestamp < removedSourceEventTimestamp)
                            {
                                removedSourceEventTimestamp = previousSourceEvent.Timestamp;
                            }
                        }
                        else
                        {
                            _log.LogWarning($"TGI {tgi.TaskGroupInstanceId} was deleted because there was a previous TGI with the same Task Group");
                            tgi.Delete();
                        }

                    }
                }

                // Both cache columns are cleared so that no dress cache row still points at the
                // event being removed, whether as its own event or as the install event.
                DressCache.Delete(_db, $"SourceEventId={sourceEvent.SourceEventId}");
                DressCache.Delete(_db, $"InstallSourceEventId={sourceEvent.SourceEventId}");

                sourceEvent.Delete();
                Helpers.UpdateLadleMetrics(_db, rootId, removedSourceEventTimestamp);
            }
            return new ActionResponse { Success = true, Result = null };

        }

        /// <summary>
        /// Creates or moves the ladle's source event for this heat to the heat's ladle close time.
        /// It requires an assigned ladle and a close time; without either it returns a failure
        /// without writing anything, and callers such as UpdateLadleAssignment ignore that result.
        /// </summary>
        private ActionResponse UpdateSourceEventForLadle(int heatId)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"Heat with HeatId {heatId} not found. Couldn't create Source Event" };
            }
            if (heat.LadleId == null || heat.LadleId == 0)
            {
                return new ActionResponse { Success = false, Result = $"HeatName '{heat.HeatName}' does not have a Ladle assigned" };
            }
            if (heat.LadleCloseTime == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatName '{heat.HeatName}' does not have a LadleCloseTime set" };
            }


            SourceEvent sourceEvent = SourceEvent.SelectMany(_db, $"Identifier = {heat.HeatId} and RootId = {heat.LadleId}").FirstOrDefault();
            // For a new event, metrics and dress cache are rebuilt starting from the close time
            // itself.
            DateTime updatedSourceEventTimestamp = heat.LadleCloseTime.Value;
            if (sourceEvent == null)
            {
                sourceEvent = new SourceEvent(_db)
                {
                    Identifier = heatId,
                    RootId = heat.LadleId.Value,
                    Timestamp = heat.LadleCloseTime.Value
                };
                sourceEvent.Insert();
            }
            else
            {
                // When an existing event moves, the rebuild starts at the earlier of its old and
                // new times, so both positions are covered. Example: old 14:00 and new close 12:30
                // gives 12:30; old 11:00 and new 12:30 gives 11:00.
                updatedSourceEventTimestamp = sourceEvent.Timestamp < heat.LadleCloseTime.Value ? sourceEvent.Timestamp : heat.LadleCloseTime.Value;
                sourceEvent.Timestamp = heat.LadleCloseTime.Value;
                sourceEvent.Update();
            }
            Helpers.UpdateLadleMetrics(_db, heat.LadleId, updatedSourceEventTimestamp);
            Helpers.UpdateDressCache(_db, heat.LadleId, updatedSourceEventTimestamp);

            // Result carries the SourceEventId of the inserted or updated event.
            return new ActionResponse { Success = true, Result = sourceEvent.SourceEventId };

        }

        /// <summary>
        /// Reladle Heat- replaces the previous one in a Ladle
        /// </summary>
        /// <param name="newHeatId">Exist Heat</param>
        /// <param name="newRootId"> Existing LadleId</param>
        /// <param name="oldHeatId"> Existing Heat to replace</param>
        /// <returns></returns>
        public ActionResponse Reladle(int newHeatId, int newRootId, int oldHeatId, DateTime timestamp, string comments, string source)
        {

            var newHeat = Heat.SelectMany(_db, $"HeatId = '{newHeatId}'").FirstOrDefault();
            var oldHeat = Heat.SelectMany(_db, $"HeatId = '{oldHeatId}'").FirstOrDefault();
            var ladle = Root.SelectMany(_db, $"RootId = {newRootId}").FirstOrDefault();
            // The old ladle is the one currently on the old heat; it is looked up only to name it
            // in messages and to log a root event on it.
            var oldLadle = Root.SelectMany(_db, $"RootId = {oldHeat.LadleId}").FirstOrDefault();


            newHeat.ReladledFromHeatId = oldHeat.HeatId;
            newHeat.TapStartTime = timestamp;
            newHeat.LadleId = ladle.RootId;

            oldHeat.ReladledToHeatId = newHeat.HeatId;
            oldHeat.FinishedTime = timestamp;
            // Clearing SortOrder takes the old heat out of the schedule ordering, as every other
            // finishing path does.
            oldHeat.SortOrder = null;

            newHeat.Update();
            oldHeat.Update();


            if (newHeat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, newHeat.LadleId, newHeat.LadleCloseTime);
            }
            // FinishedTime was just set from timestamp, so this branch always runs and recomputes
            // the old heat's ladle metrics from the reladle time.
            if (oldHeat.FinishedTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, oldHeat.LadleId, oldHeat.FinishedTime);
            }

            // "Unknown" stands in only in the event text when the old ladle row cannot be found;
            // that ladle's root event is then skipped.
            var oldLadleName = oldLadle == null ? "Unknown" : oldLadle.RootName;
            Helpers.LogHeatEvent(_db, newHeat, HeatEventTypeEnum.Reladle, $"reladled by {source} from {oldLadleName} to {ladle.RootName}", comments);
            Helpers.LogHeatEvent(_db, oldHeat, HeatEventTypeEnum.Reladle, $"reladled by {source} from {oldLadleName} to {ladle.RootName} ", comments);
            Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.Reladle, "reladled by " + source, comments);
            if (oldLadle != null)
            {
                Helpers.LogRootEvent(_db, oldLadle, RootEventTypeEnum.Reladle, "reladled by " + source, comments);
            }
            return new ActionResponse { Success = true, Result = $"reladled {oldHeat.HeatName} in {oldLadleName} to {newHeat.HeatName} in {ladle.RootName} " };

        }

        /// <summary>
        /// Ends a heat immediately: it is marked dumped, finished at the current UTC time and
        /// removed from the schedule, then its ladle metrics are recomputed from its ladle close
        /// time and the dump is logged on the heat and, if found, on its ladle.
        /// </summary>
        public ActionResponse DumpNow(int heatId, string? comments, string source)
        {
            var heat = Heat.SelectMany(_db, $"HeatId = {heatId}").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "No Heat Id" };
            }
            var ladleRoot = Root.SelectMany(_db, $"RootId = {heat.LadleId}").FirstOrDefault();
            heat.IsDumped = true;
            heat.FinishedTime = DateTime.UtcNow;
            heat.SortOrder = null;
            heat.Update();
            Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Dump, " Heat " + heat.HeatName + " `Dumped by " + source, comments);
            _log.LogInformation(" Heat " + heat.HeatName + " Dumped by " + source);

            if (ladleRoot != null)
            {
                Helpers.LogRootEvent(_db, ladleRoot, RootEventTypeEnum.Dump, " Heat " + heat.HeatName + " Dumped by " + source, comments);
            }
            return new ActionResponse { Success = true, Result = "dumped " + heat.HeatName + " " };
        }

        /// <summary>
        /// Builds the schedule and log view as an ordered id list plus a HeatDTO dictionary keyed
        /// by HeatId. With interval "latest" and no heat name, it returns the last closed and
        /// finished heat followed by all unfinished, unhidden heats. For every ladle that is open
        /// but not yet closed, it also adds up to 4 earlier heats of that ladle as history. Any
        /// other call filters by name pattern, or by state and tap time range.
        /// </summary>
        public LadleHeatsFor24HLogDTO GetLadleHeats(DateTime? start, DateTime? end, string? heatName, string interval, int? filterLadleId = null)
        {


            if (interval == "latest" && String.IsNullOrEmpty(heatName))
            {
                // The single most recently closed and finished heat is put first so that the view
                // keeps the last completed heat as context above the live ones.
                var vHeatFinished = vHeat.SelectMany(_db, $"LadleCloseTime is not null and FinishedTime is not null", "LadleCloseTime DESC", 1);
                // The COALESCE defaults push heats without a ladle open time, and then heats
                // without a sort order, to the end, so opened heats come first and the rest follow
                // schedule order.
                var allRelevant = vHeat.SelectMany(_db, $"FinishedTime is null and Hidden = 0", "COALESCE(LadleOpenTime,'9999-12-31') ASC, COALESCE(SortOrder,9999) ASC, COALESCE(Hidden,9999) ASC");
                vHeatFinished.AddRange(allRelevant);
                // An open ladle here is a heat's ladle that has an open time but no close time;
                // Distinct keeps one entry per ladle even if several heats match.
                var openHeats = allRelevant.Where(h => h.LadleId != null && h.LadleOpenTime != null && h.LadleCloseTime == null).Select(h => h.LadleId!.Value).Distinct().ToList();

                var historicalHeats = new List<vHeat>();
                if (openHeats.Any())
                {
                    // The exclusion list is never empty at this point, because openHeats is built
                    // from allRelevant, which was appended to vHeatFinished. The IN clause
                    // therefore always has at least one id.
                    var openHeatIds = vHeatFinished.Select(h => h.HeatId).ToList();
                    var excludeIds = string.Join(",", openHeatIds);

                    foreach (var ladleId in openHeats)
                    {
                        // Up to 4 heats per open ladle that are not already shown, newest ladle
                        // open first. A heat belongs to only one ladle, so the history dictionary
                        // does not see a duplicate key.
                        var additionalHeats = vHeat.SelectMany(_db, $"LadleId = {ladleId} AND HeatId NOT IN ({excludeIds})", "COALESCE(LadleOpenTime,'9999-12-31') DESC, HeatId DESC", 4);
                        historicalHeats.AddRange(additionalHeats);
                    }
                }
                return new LadleHeatsFor24HLogDTO
                {
                    order = vHeatFinished.Select(z => z.HeatId).ToArray(),
                    heats = vHeatFinished.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x),
                    historicalOrder = historicalHeats.Select(z => z.HeatId).ToArray(),
                    historicalHeats = historicalHeats.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x)
                };
            }
            else
            {
                string where = "";

                // Any non-null heatName, even an empty one, selects the name filter, and then
                // start, end and interval are ignored. A "*" in the name acts as the SQL "%"
                // wildcard, so "2111*" matches every name starting with 2111.
                if (null != heatName)
                {                    
                    where = "HeatName like '" + EscapeSql(heatName).Replace("*", "%") + "'";
                }
                else
                {
                    // Missing bounds default to the last 24 hours in UTC; given bounds are
                    // converted to UTC so that they compare with the stored tap times.
                    DateTime startDate = start == null ? DateTime.UtcNow.Subtract(TimeSpan.FromDays(1)) : start.Value.ToUniversalTime();
                    DateTime endDate = end == null ? DateTime.UtcNow : end.Value.ToUniversalTime();
                    if (!String.IsNullOrWhiteSpace(interval))
                    {
                        // "24h" and "12h" replace any start and end that were passed in. Other
                        // interval values leave the computed range as it is.
                        switch (interval)
                        {
                            case "24h":
                                startDate = DateTime.UtcNow.Subtract(TimeSpan.FromDays(1));
                                endDate = DateTime.UtcNow;
                                break;
                            case "12h":
                                startDate = DateTime.UtcNow.Subtract(TimeSpan.FromHours(12));
                                endDate = DateTime.UtcNow;
                                break;
                        }
                    }
                    where =
                       //Current heats might not have an time, or have other dates 
                       $"HeatStateId in ({(int)HeatStateEnum.EafStart},{(int)HeatStateEnum.Scheduled}) " +
                       $"or TapStartTime between '{startDate:s}' and '{endDate:s}' ";
                }
                // The existing filter is wrapped in parentheses so the ladle condition applies to
                // both sides of its OR.
                if (filterLadleId.HasValue)
                {
                    where = $"({where}) AND LadleId = {filterLadleId.Value}";
                }

                var heats = vHeat.SelectMany(_db, where, "COALESCE(LadleOpenTime,'9999-12-31') ASC, COALESCE(SortOrder,9999) ASC");
                return new LadleHeatsFor24HLogDTO
                {
                    order = heats.Select(z => z.HeatId).ToArray(),
                    heats = heats.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x)
                };
            }
        }

        /// <summary>
        /// Gets all Heats connected to a current LadleLocation
        /// </summary>
        /// <returns>Heat DTO list</returns>
        public Dictionary<int, HeatDTO> GetCurrentHeats()
        {

            // Only locations that currently report a heat contribute ids; the query runs once and
            // the ids are joined into a comma list.
            var currentHeatIds = vLadleLocation.SelectMany(_db).Where(vl => vl.HeatId != null).Select(vl => vl.HeatId);
            string heatIds = string.Join(",", currentHeatIds);
            // With no heat at any location, an empty dictionary is returned instead of running an
            // IN () query, which would be invalid SQL.
            if (string.IsNullOrWhiteSpace(heatIds))
            {
                return new Dictionary<int, HeatDTO>();
            }
            var whereClause = $"HeatId in ({heatIds})";

            // At most 200 heats are returned.
            var heats = vHeat.SelectMany(_db, whereClause, "", 200);
            var heatResults = heats.Select(z => new HeatDTO(z));

            return heatResults.ToDictionary(x => x.HeatId, x => x);

        }

        /// <summary>
        /// Returns up to 10 missing heat ids between the lowest and highest six digit numeric heat names, followed by the next 4 ids after the highest; an empty list if there are none
        /// </summary>
        /// <returns>a list of possible future Heat ids: ["211101","211102","211103","211104"]</returns>
        public List<string> GetFutureHeats()
        {

            // Only six-character numeric names are considered, and only the 1000 highest, so the
            // lowest name used below is the lowest of those 1000 and not of the whole table. For
            // six-digit names, string order matches numeric order.
            var heats = Heat.SelectMany(_db, "isnumeric(heatname)=1 and len(heatname)=6", "heatname desc", 1000);
            var ids = new List<string>();

            var minHeat = heats.OrderBy(z => z.HeatName).FirstOrDefault();
            var maxHeat = heats.OrderByDescending(z => z.HeatName).FirstOrDefault();
            // If either end name does not parse as an int, the list stays empty.
            if (minHeat != null && maxHeat != null && int.TryParse(minHeat.HeatName, out int minHeatNumber) && int.TryParse(maxHeat.HeatName, out int maxHeatNumber))
            {
                var counter = 0;

                // Example: existing names 211098, 211100 and 211101 give the gap 211099. The
                // second loop then adds 211102 to 211105, so the result is 211099, 211102, 211103,
                // 211104, 211105.
                for (var i = minHeatNumber; i < maxHeatNumber; i++)
                {
                    if (!heats.Any(z => (z.HeatName == i.ToString())))
                    {
                        ids.Add(i.ToString());
                        counter++;
                        if (counter >= 10)
                        {
                            break;
                        }
                    }
                }
                // The upper bound of maxHeatNumber + 5 is exclusive, so exactly four new names
                // follow the highest existing one.
                for (var i = maxHeatNumber + 1; i < maxHeatNumber + 5; i++)
                {
                    ids.Add(i.ToString());
                }

            }
            return ids;
        }

        /// <summary>
        /// Gets all the Heat events for a ladle, ordered by date ascending
        /// </summary>
        /// <param name="rootId"></param>
        /// <returns>HeatEvent objects list</returns>
        public Dictionary<int, HeatEvent> GetHeatEventsByRoot(DateTime? start, DateTime? end, int rootId)
        {
            // End defaults to now and start to 90 days before end. SpecifyKind only labels both
            // values as UTC and does not convert them, so values passed in are taken as already
            // being in UTC.
            DateTime endDate = end == null ? DateTime.UtcNow : end.Value;
            endDate = DateTime.SpecifyKind(endDate, DateTimeKind.Utc);

            DateTime startDate = start == null ? endDate.AddDays(-90) : start.Value;
            startDate = DateTime.SpecifyKind(startDate, DateTimeKind.Utc);

            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new Dictionary<int, HeatEvent>();
            }
            var rootName = root.RootName;
            // Heat events are matched to the ladle by its name stored on the event (LadleName),
            // not by an id, so events written under an older ladle name are not found.
            var heatEvents = HeatEvent.SelectMany(
                _db,
                $"[Timestamp] between '{startDate.ToString("s")}' and '{endDate.ToString("s")}' and LadleName = '{EscapeSql(rootName)}' ",
                "[Timestamp] DESC");

            // The database order is descending, but the dictionary is filled in ascending
            // timestamp order, keyed by HeatEventId.
            return heatEvents.OrderBy(z => z.Timestamp).ToDictionary(x => x.HeatEventId, x => x);

        }
        /// <summary>
        /// Gets all the Heat events for a Heat(HeatId), ordered by date Ascending
        /// </summary>
        /// <param name="heatId"></param>
        /// <returns>HeatEvent objects list</returns>
        public Dictionary<int, HeatEvent> GetHeatEvents(int heatId)
        {
            // Ascending order with a limit of 100 means that a heat with more events returns its
            // 100 oldest.
            var heatEvents = HeatEvent.SelectMany(
                _db,
                $"HeatId = {heatId} ",
                "[Timestamp] ASC", 100);

            return heatEvents.OrderBy(z => z.Timestamp).ToDictionary(x => x.HeatEventId, x => x);

        }

        public ActionResponse GetHeatById(int heatId)
        {
            // Result is the Heat row, or null when no heat has that id; Success is true in both
            // cases.
            var heat = Heat.SelectOne(_db, heatId);

            return new ActionResponse
            {
                Success = true,
                Result = heat
            };

        }



        /// <summary>
        /// Update Heat with Eaf Start
        /// </summary>
        /// <param name="heatId">Heat to update, created from heatName if it does not exist</param>        
        /// <returns>ActionResponse</returns>        
        public ActionResponse UpdateEafStart(int heatId, string heatName, string eafName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                var resultCreate = CreateOrFirst(heatName, "xml");
                if (resultCreate.Success)
                {
                    heat = Heat.SelectOne(_db, (int)resultCreate.Result);
                }
            }
            if (timeStamp == null)
            {
                heat.EAFStartTime = null;
                heat.Update();
                _log.LogInformation(" Heat " + heat.HeatName + " deleted start event by " + source);
                return new ActionResponse { Success = true, Result = null };
            }
            var time = timeStamp.Value;

            time = timeStamp ?? DateTime.UtcNow;

            heat.EAFName = eafName;
            heat.EAFStartTime = time;
            heat.Update();
            // The literal text "null" is logged as the ladle name when no ladle is assigned.
            var ladleName = heat.LadleId == null ? "null" : Root.SelectOne(_db, heat.LadleId.Value).RootName;
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.EAFStart, $" EAFStart of Heat {heat.HeatName} changed to {time} by {source}", comments, time.ToShortDateString(), ladleName, eafName);
            _log.LogInformation($" EAFStart of Heat {heat.HeatName} changed to {time} by {source}");
            return new ActionResponse { Success = true, Result = null };

        }

        /// <summary>
        /// Set the Order of execution of a scheduled heat, setting before another heat
        /// </summary>
        /// <param name="heatId"></param>
        /// <param name="nextHeatId"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public ActionResponse UpdateSortOrder(int heatId, int? nextHeatId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            // Heats whose state id is 4, 5 or 6 are refused, and the message shows that state's
            // HeatStateEnum name.
            if (heat.HeatStateId == (int)HeatStateEnum.Casting || heat.HeatStateId == (int)HeatStateEnum.Closed || heat.HeatStateId == (int)HeatStateEnum.Cycling)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heat.HeatName} can not be Updated because is in status {(HeatStateEnum)heat.HeatStateId}" };
            }

            if (nextHeatId == null)
            {
                heat.SortOrder = GetNextSortOrder();               
            }
            else
            {
                var nextHeat = Heat.SelectOne(_db, (int)nextHeatId);

                if (nextHeat == null)
                {
                    return new ActionResponse { Success = false, Result = $"nextHeatId {nextHeatId} does not exist" };
                }

                if (nextHeat.SortOrder == null)
                {
                    nextHeat.SortOrder = GetNextSortOrder();
                    nextHeat.Update();
                }

                // The shift runs in one SQL statement before this heat is saved. nextHeat still
                // holds its pre-shift SortOrder, which is the slot this heat takes over.
                _db.Execute($"UPDATE REF.Heat SET SortOrder = SortOrder + 1 where SortOrder >= {nextHeat.SortOrder}");

                heat.SortOrder= nextHeat.SortOrder;
            }
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" SortOrder of Heat {heat.HeatName} changed by {source} ");
            _log.LogInformation(" SortOrder of Heat " + heat.HeatName + " changed by " + source);
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Returns one past the highest SortOrder in use, or 1 when no heat has one. Example:
        /// highest 17 gives 18.
        /// </summary>
        private int GetNextSortOrder()
        {
            var heat = Heat.SelectMany(_db, "SortOrder is not null", "SortOrder DESC", 1).FirstOrDefault();
            return (heat?.SortOrder ?? 0) + 1;
        }

        /// <summary>
        /// Sets the planned ladle only while the heat is Scheduled or EafStart, as read from the
        /// vHeat view. Unlike UpdateLadleAssignment, it does not touch source events or colliding
        /// heats. A null or inactive ladle id never matches, so it cannot clear the ladle.
        /// </summary>
        public ActionResponse UpdateProgrammedLadle(int heatId, int? programmedLadleId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            var roots = Root.SelectMany(_db);

            var programmedLadle = roots.Where(z => (z.RootId == programmedLadleId && z.IsActive)).FirstOrDefault();
            if (programmedLadle == null)
            {
                return new ActionResponse { Success = false, Result = $"Ladle {programmedLadleId} Not found" };
            }

            // The state is read from the vHeat view, not the Heat row, before the programmed ladle
            // is changed.
            var heatView = vHeat.SelectMany(_db, $"HeatId = {heat.HeatId}").FirstOrDefault();
            if (heatView.HeatStateId != (int)HeatStateEnum.Scheduled && heatView.HeatStateId != (int)HeatStateEnum.EafStart)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} can not be Updated because is in status {(HeatStateEnum)heatView.HeatStateId}" };
            }
            heat.LadleId = programmedLadleId;
            heat.Update();
            Helpers.LogRootEvent(_db, programmedLadle, RootEventTypeEnum.ScheduleHeat, $" Heat {heat.HeatName} Programmed Ladle {programmedLadle.RootName} changed by {source} ", "");
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" Heat {heat.HeatName} Programmed Ladle {programmedLadle.RootName} " +
                $"  changed by {source} ");
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// A null id clears the service location and logs "none". Otherwise the location must exist
        /// and be of type 2, and its name is put into the event.
        /// </summary>
        public ActionResponse UpdateProgrammedServiceLocation(int heatId, int? programmedServiceLocationId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            var location = "none";
            if (programmedServiceLocationId != null)
            {
                var serviceLocation = Location.SelectOne(_db, (int)programmedServiceLocationId);

                if (serviceLocation == null || serviceLocation.LocationTypeId != 2) //ServiceLocation
                {
                    return new ActionResponse { Success = false, Result = $"LocationId {programmedServiceLocationId} not available" };
                }
                location = serviceLocation.LocationName;
            }

            heat.ServiceLocationId = programmedServiceLocationId;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" Schedule of Heat {heat.HeatName} ServiceLocation {location} changed by {source} ", "", "", null, location);
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Allowed only for Scheduled, EafStart and InLadle heats. Only the exact string "CAS1"
        /// maps to caster code 1; any other value, including "cas1", an empty string or null, maps
        /// to 2.
        /// </summary>
        public ActionResponse UpdateProgrammedCaster(int heatId, string programmedCasterName, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }
            if (heat.HeatStateId != (int)HeatStateEnum.Scheduled && heat.HeatStateId != (int)HeatStateEnum.EafStart && heat.HeatStateId != (int)HeatStateEnum.InLadle)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} can not be Updated because is in status {(HeatStateEnum)heat.HeatStateId}" };
            }

            heat.CasterCode = (programmedCasterName == "CAS1") ? 1 : 2;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" Schedule of Heat {heat.HeatName} to caster {programmedCasterName} changed by {source} ", "", heat.CasterCode.ToString());
            return new ActionResponse { Success = true, Result = null };

        }
        /// <summary>
        /// Assigns a heat to a ladle and keeps ladle occupancy and source events consistent.
        /// Assigning the same ladle again fails. An id that is not an active root is treated as a
        /// request to unassign, and it succeeds. Otherwise colliding heats in the target ladle are
        /// resolved first, then the ladle is set, any orphan slot holding the heat is released, and
        /// the source event moves from the previous ladle to the new one.
        /// </summary>
        public ActionResponse UpdateLadleAssignment(int heatId, int rootId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heatId} Not found" };
            }

            int? previousRootId = heat.LadleId;
            if (heat.LadleId == rootId)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heatId} already assigned to Ladle {rootId} " };
            }
            // Inactive or unknown roots both land in the unassign branch below, so the caller
            // cannot tell a bad id from an intended removal.
            Root root = Root.SelectMany(_db, $"RootId = {rootId} and IsActive = 1").FirstOrDefault();
            if (root == null)
            {
                heat.LadleId = null;
                heat.Update();
                if (previousRootId != null)
                {
                    RemoveSourceEventForLadle(previousRootId, heat.HeatId);
                }
                return new ActionResponse { Success = true, Result = $"Heat {heat.HeatName} was removed from the ladle" }; //Is not an error, just remove SourceEvent
            }
            // Runs before LadleId changes, using the heat's current state, so colliding heats are
            // found among the other heats already in the target ladle.
            UpdateCollidingHeatsStatus(rootId, heat, (HeatStateEnum)heat.HeatStateId);

            heat.LadleId = root.RootId;
            heat.Update();
            Location currentLocation = Location.SelectMany(_db, $"TemporaryHeatId = {heat.HeatId}").FirstOrDefault(); //Heat in orphan location
            if (currentLocation != null)
            {
                currentLocation.TemporaryHeatId = null; //Heat removed from orphan location
                currentLocation.Update();
            }
            // The old ladle's source event is removed before the new one is created, so the old
            // ladle's TGIs are rehomed and its metrics recomputed without this heat.
            if (previousRootId != null)
            {
                RemoveSourceEventForLadle(previousRootId, heat.HeatId);
            }
            // This creates the new ladle's source event only when the heat already has a ladle
            // close time; otherwise it returns a failure, which is ignored here.
            UpdateSourceEventForLadle(heat.HeatId);
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.AssignHeat, $" Heat {heat.HeatName} assigned to Ladle {root.RootName} by {source} ", "");
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.AssignedLadle, $" Heat {heat.HeatName} assigned to Ladle {root.RootName} by {source} ");
            _log.LogInformation($" Heat {heat.HeatName} assigned to Ladle {root.RootName} by {source} ");
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Resolves two heats holding one ladle when the heat being assigned is InLadle, Casting or
        /// Closed; other states skip this step. If the incoming heat is Closed and any other heat
        /// occupies the ladle, the incoming heat is finished at its own close time and nothing else
        /// changes. Otherwise each occupying Closed heat is finished now and gets a Ladle
        /// Turnaround task group instance, and each occupying heat in another state loses the ladle
        /// and its source event on it.
        /// </summary>
        private void UpdateCollidingHeatsStatus(int rootId, Heat heat, HeatStateEnum heatState)
        {
            if (heatState == HeatStateEnum.InLadle || heatState == HeatStateEnum.Casting || heatState == HeatStateEnum.Closed)
            {
                string whereClause = $"HeatStateId in ({(int)HeatStateEnum.InLadle} , {(int)HeatStateEnum.Casting}, {(int)HeatStateEnum.Closed}) " +
                $" and LadleId={rootId} and HeatId<>{heat.HeatId}";
                var collidingHeats = Heat.SelectMany(_db, whereClause);
                if (collidingHeats.Count > 0 && heatState == HeatStateEnum.Closed)
                {
                    heat.FinishedTime = heat.LadleCloseTime;
                    heat.SortOrder = null;
                    heat.Update();
                    _log.LogInformation("Heat " + heat.HeatName + " finished by ladle collision with heat " + collidingHeats[0].HeatName);
                    // The early return only finishes the incoming heat; the caller still goes on
                    // to assign the ladle to it.
                    return;
                }
                foreach (var collidingHeat in collidingHeats)
                {
                    if (collidingHeat.HeatStateId == (int)HeatStateEnum.Closed)
                    {
                        collidingHeat.FinishedTime = DateTime.UtcNow;
                        collidingHeat.SortOrder = null;
                        collidingHeat.Update();

                        // The DAL is resolved from the service provider only on this path, where a
                        // ladle turnaround has to be recorded.
                        var taskGroupInstanceDal = _serviceProvider.GetRequiredService<TaskGroupInstanceDAL>();
                        var ladleRoot = Root.SelectMany(_db, $"RootId = {collidingHeat.LadleId}").First();
                        var ladleTurnaroundTaskGroup = TaskGroup.SelectMany(_db, $"TaskGroupName='Ladle Turnaround'").FirstOrDefault();
                        // The turnaround is created or reused for the colliding heat's ladle at
                        // that ladle's current location, timed at the finish time just set.
                        taskGroupInstanceDal.CreateOrFirstTGI(ladleTurnaroundTaskGroup.TaskGroupId, (int)collidingHeat.LadleId, (int)ladleRoot.LocationId, (DateTime)collidingHeat.FinishedTime);
                        _log.LogInformation($"Heat {collidingHeat.HeatName} finished by ladle collision with heat {heat.HeatName}.");
                    }
                    else
                    {
                        collidingHeat.LadleId = null;
                        collidingHeat.Update();
                        // The colliding heat's source event on this ladle is removed so its TGIs
                        // fall back to the ladle's previous event.
                        RemoveSourceEventForLadle(rootId, collidingHeat.HeatId);

                        _log.LogInformation("Heat " + collidingHeat.HeatName + " deassigned ladle by heat " + heat.HeatName);
                    }
                }
            }
        }
        /// <summary>
        /// Update a heat so it appears in an orphan location
        /// </summary>
        /// <param name="heatId">Heat to reassign</param>
        /// <param name="locationId">Orphan location</param>
        /// <returns></returns>
        public ActionResponse UpdateOrphanHeatLocation(int heatId, int locationId, string source)
        {

            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heatId} Not found" };
            }

            var location = Location.SelectMany(_db, $"LocationId = {locationId} and IsActive = 1").FirstOrDefault();
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = $"location {locationId} Not found" };
            }
            var previousOrphanSlot = Location.SelectMany(_db, $"TemporaryHeatId = {heat.HeatId}").FirstOrDefault(); //Heat in orphan location

            if (previousOrphanSlot != null)
            {
                previousOrphanSlot.TemporaryHeatId = null; //Heat removed from orphan location
                previousOrphanSlot.Update();
            }
            location.TemporaryHeatId = heat.HeatId;
            location.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Moved, $" Orphaned Heat {heat.HeatName} changed to {location.LocationName}  by {source} ", "", "", null, location.LocationName);
            _log.LogInformation($" Root {location.LocationName} received heat {heat.HeatName} with no ladle by {source} ");
            return new ActionResponse { Success = true, Result = null };

        }
        /// <summary>
        /// Update Heat with EafTap
        /// </summary>
        /// <param name="heatId"></param>
        /// <param name="eafName"></param>        
        /// <param name="timeStamp">Time of tap</param>
        /// <returns></returns>
        public ActionResponse UpdateEafTap(int heatId, string eafName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            if (timeStamp == null)
            {
                // Passes null as the time, which takes UpdateLadleClose's removal branch and
                // clears LadleCloseTime and the source event before the tap time itself is
                // cleared.
                this.UpdateLadleClose(heatId, heat.CasterName, null, "removed EAFTap event", source);
                heat.TapStartTime = null;
                heat.Update();
                _log.LogInformation("Heat " + heat.HeatName + " EAFTap removed by " + source);
                return new ActionResponse { Success = true, Result = "Heat " + heat.HeatName + " EAFTap removed by " + source };
            }

            var time = timeStamp!.Value;

            // XML : The ladle was assigned with the XMLUpdateLadleClose action, which happence after.
            if (heat.HeatStateId == (int)HeatStateEnum.Scheduled || heat.HeatStateId == (int)HeatStateEnum.EafStart)
            {
                // An unknown EAF name fails before anything is written. This check applies only to
                // heats still in Scheduled or EafStart.
                var eafLocation = Location.SelectMany(_db, "LocationName = '" + EscapeSql(eafName) + "'").FirstOrDefault();
                if (eafLocation == null)
                {
                    return new ActionResponse { Success = false, Result = "Location " + eafName + " does not exist" };
                }
                var eafRoot = Root.SelectMany(_db, $"LocationId = {eafLocation.LocationId}").FirstOrDefault();                
                if (eafRoot == null)
                {
                    UpdateOrphanHeatLocation(heat.HeatId, eafLocation.LocationId, source);
                    _log.LogInformation("Orphan heat " + heat.HeatName + " created in " + eafLocation.LocationName);
                    Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, "Orphan heat " + heat.HeatName + " created in " + eafLocation.LocationName, comments, time.ToShortDateString(), "Orphan Heat", eafLocation.LocationName);
                }
                else
                {
                    // Whether the ladle at the EAF is free is decided by Helpers.GetHeatInLadle:
                    // null means no heat currently occupies it.
                    Heat nextAvailableHeat = Helpers.GetHeatInLadle(_db, eafRoot.RootId);
                    if (nextAvailableHeat == null)
                    {                        
                        Location tapLocation = Helpers.GetLastTapLocation(_db, eafName);
                        Root movedLadle = Root.SelectMany(_db, $"LocationId = {tapLocation.LocationId} and RootId <> {eafRoot.RootId}").FirstOrDefault();
                        Location? newLocation = movedLadle == null ? null : Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle); //Queue
                        if (movedLadle != null && newLocation == null)
                        {
                            return new ActionResponse { Success = false, Result = $"Tap location occupied by ladle {movedLadle.RootName} and no room in queue" };
                        }
                        heat.LadleId = eafRoot.RootId;
                        heat.Update();                        //Validates the orphan condition has a value, so it has been assigned
                        Location orphanHeatSlot = Location.SelectMany(_db, $"TemporaryHeatId = {heat.HeatId}").FirstOrDefault(); 
                        if (orphanHeatSlot != null)
                        {
                            orphanHeatSlot.TemporaryHeatId = null; //Heat removed from orphan location
                            orphanHeatSlot.Update();
                        }
                        // The ladle already standing at the EAF's last tap location is moved to a
                        // free queue slot first, so the tap location is vacant when eafRoot is
                        // placed there.
                        if (movedLadle != null)
                        {
                            movedLadle.LocationId = newLocation!.LocationId;
                            movedLadle.Update();                        
                        }
                        eafRoot.LocationId = tapLocation.LocationId;
                        eafRoot.Update();
                        _log.LogInformation($"Heat {heat.HeatName} assigned to Ladle {eafRoot.RootName} by tapping on {eafLocation.LocationName}. Ladle moved to Queue");
                        Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.AssignedLadle,$"Heat {heat.HeatName} assigned to Ladle {eafRoot.RootName} by tapping on {eafLocation.LocationName}", comments, time.ToShortDateString(), eafRoot.RootName, eafLocation.LocationName);
                        Helpers.LogRootEvent(_db, eafRoot, RootEventTypeEnum.AssignHeat, $"Heat {heat.HeatName} assigned to Ladle {eafRoot.RootName} by tapping on {eafLocation.LocationName}");
                    }
                    else
                    {
                        // If the queue has no free slot, the call fails here. At that point no
                        // ladle or heat has been changed on this branch.
                        Location nonOccupiedLocation = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);
                        if (nonOccupiedLocation != null)
                        {
                            eafRoot.LocationId = nonOccupiedLocation.LocationId; //This Ladle is occupied with an open heat
                            eafRoot.Update(_db);
                            _log.LogInformation($"Ladle {eafRoot.RootName} was moved to {nonOccupiedLocation.LocationName} by tapping on {eafLocation.LocationName}");
                            Helpers.LogRootEvent(_db, eafRoot, RootEventTypeEnum.Bump, $"Ladle {eafRoot.RootName} was moved to {nonOccupiedLocation.LocationName} by tapping on {eafLocation.LocationName}");
                        }
                        else
                        {                            
                            return new ActionResponse { Success = false, Result = $"Location occupied by ladle {eafRoot.RootName} with heat {nextAvailableHeat.HeatName} and no room in queue" };
                        }
                        // The orphan slot is set directly on the EAF location rather than through
                        // UpdateOrphanHeatLocation.
                        eafLocation.TemporaryHeatId = heat.HeatId; 
                        eafLocation.Update();
                        _log.LogInformation("Orphan heat " + heat.HeatName + " created in " + eafLocation.LocationName);
                        Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, "Orphan heat " + heat.HeatName + " created in " + eafLocation.LocationName, comments, time.ToShortDateString(), "Orphan Heat", eafLocation.LocationName);
                    }
                }
            }
            heat.EAFName = eafName;
            heat.TapStartTime = time;
            heat.Update();            
            // A close time can already exist when XML messages arrive out of order. In that case
            // dress cache and metrics are rebuilt from it, because the tap time feeds them.
            if (heat.LadleCloseTime != null) //Ladle is already closed (Update from XML)
            {
                Helpers.UpdateDressCache(_db, heat.LadleId, heat.LadleCloseTime);
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.EAFStart, $"EAF Tap updated on {eafName} to {time} by {source}", comments, time.ToShortDateString());
             _log.LogInformation($"Heat {heat.HeatName} EAF Tap updated on {eafName} to {time} by {source}");
            return new ActionResponse { Success = true, Result = "EAF tap updated" };
        }
        /// <summary>
        /// Update Heat with Tundish
        /// </summary>
        /// <param name="heatId"></param>
        /// <param name="tundishId"></param>        
        /// <param name="source">Requestor</param>
        /// <returns></returns>
        public ActionResponse UpdateTundishAssignment(int heatId, int tundishId, string source)
        {
            var heats = Heat.SelectMany(_db,$"HeatId={heatId}");

            var roots = Root.SelectMany(_db);

            if (heats.Count != 1)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heatId} Not found" };
            }            
            var heat = heats[0];
            var ladleId = heat.LadleId;
            var tundish = roots.Where(z => (z.RootId == tundishId && z.IsActive && z.RootTypeId == (int)RootTypeEnum.Tundish)).FirstOrDefault();
            if (tundish == null)
            {
                return new ActionResponse { Success = false, Result = $"Root {tundishId} Not found" };
            }            
            heat.Update();
            if(ladleId != null)
            {
                Helpers.UpdateLadleMetrics(_db, ladleId, heat.LadleCloseTime);
            }
            Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            Helpers.UpdateDressCache(_db, heat.LadleId, heat.LadleCloseTime);
            Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.AssignHeat, $" Heat {heat.HeatName} assigned to Ladle {tundish.RootName} by {source} ", "");
            return new ActionResponse { Success = true, Result = null };
        }
        /// <summary>
        /// Update Heat with Ladle Open
        /// </summary>
        /// <param name="heatId">Heat to update</param>
        /// <param name="casterName">Caster Name where it is opened</param>
        /// <param name="timeStamp">Time of ladle open</param>
        /// <returns></returns>
        public ActionResponse UpdateLadleOpen(int heatId, string casterName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            if (timeStamp == null)
            {
                heat.LadleOpenTime = null;
                heat.Update();
                _log.LogInformation(" Heat " + heat.HeatName + " deleted open event by " + source);
                return new ActionResponse { Success = true, Result = null };
            }
           

            var time = timeStamp!.Value;
            heat.CasterCode = (casterName == "CAS1") ? 1 : 2;
            heat.LadleOpenTime = time;
            heat.SortOrder = null;
            heat.Update();
            // Metrics are recomputed only when a close time already exists, which happens when the
            // open time is corrected after the ladle was closed.
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            // The hold value is computed by Helpers.DifferenceInSeconds from tap start to ladle
            // open and is put into the event's extra text.
            var holdMinutes = Helpers.DifferenceInSeconds(heat.TapStartTime, heat.LadleOpenTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LadleOpen, $" Heat {heat.HeatName} open in  {casterName} by {source}", comments, $"Hold Minutes:{holdMinutes}");
             _log.LogInformation($" Heat {heat.HeatName} open in  {casterName} by {source}");


            // With no ladle, GetValueOrDefault looks up id 0; if no root is found, the root event
            // is skipped.
            var root = Root.SelectOne(_db, heat.LadleId.GetValueOrDefault());
            if (root != null)
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.LadleOpen, $" Heat {heat.HeatName} open in  {casterName} by {source}", comments);
            }

            return new ActionResponse { Success = true, Result = null };
        }
        /// <summary>
        /// Update Heat with Close
        /// </summary>
        /// <param name="heatId">Heat to update</param>
        /// <param name="casterName">Caster Name where it is closed</param>
        /// <param name="timeStamp">Time of ladle close</param>
        /// <returns></returns>
        public ActionResponse UpdateLadleClose(int heatId, string casterName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }


            if (timeStamp == null)
            {
                if (heat.LadleId != null)
                {
                    RemoveSourceEventForLadle(heat.LadleId, heat.HeatId);
                }

                heat.LadleCloseTime = null;
                heat.Update();
                UpdateSourceEventForLadle(heat.HeatId);
                _log.LogInformation(" Heat " + heat.HeatName + " deleted close event by " + source);
                return new ActionResponse { Success = true, Result = null };
            }

            var time = timeStamp!.Value;

            heat.CasterCode = (casterName == "CAS1") ? 1 : 2;
            heat.LadleCloseTime = time;
            heat.SortOrder = null;
            heat.Update();

            // Must run after the close time is saved, because UpdateSourceEventForLadle reloads
            // the heat and reads LadleCloseTime from the database.
            UpdateSourceEventForLadle(heat.HeatId);

            double totalMinutes = Helpers.DifferenceInSeconds(heat.LadleOpenTime, heat.LadleCloseTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LadleClose, $" Heat {heat.HeatName} close in  {casterName} by {source}", comments, $"Cast Minutes:{totalMinutes}");
            _log.LogInformation($" Heat {heat.HeatName} close in  {casterName} by {source}");


            var root = Root.SelectOne(_db, heat.LadleId.GetValueOrDefault());
            if (root != null)
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.LadleOpen, $" Heat {heat.HeatName} close in  {casterName} by {source}", comments);
            }
                
            
            // A heat closed without a ladle has no source event to carry it forward, so it is
            // finished at once at the close time, with source "auto".
            if (heat.LadleId == null)
            {
                UpdateFinishedTime(heatId, timeStamp, "Finished because there was no ladle assigned at close", "auto");
            }


            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Update Heat with Finished (Dump)
        /// </summary>
        /// <param name="heatId">Heat to update</param>
        /// <param name="timeStamp">Time of finish</param>
        /// <returns></returns>
        public ActionResponse UpdateFinishedTime(int heatId, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }
            if (timeStamp == null)
            {
                if (heat.LadleId != null)
                {
                    var heatLadle = Helpers.GetHeatInLadle(_db, (int)heat.LadleId);
                    if (heatLadle != null && heatLadle.HeatId != heat.HeatId)
                    {
                        return new ActionResponse { Success = false, Result = $"Heat {heatLadle.HeatName} is currently using the same ladle" };
                    }
                }

                heat.FinishedTime = timeStamp;                
                heat.Update();
                _log.LogInformation("Heat " + heat.HeatName + " removed Finished Event by " + source);
                return new ActionResponse { Success = true, Result = null };

            }

            heat.FinishedTime = timeStamp;
            heat.SortOrder = null;
            heat.Update();
            // Computed by Helpers.DifferenceInSeconds from ladle close to finish and put into the
            // event's extra text.
            int minutes = Helpers.DifferenceInSeconds(heat.LadleCloseTime, heat.FinishedTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Finished, $" Heat {heat.HeatName} Finished by {source}", comments, $" {minutes} Minutes After Ladle Close ");
            _log.LogInformation($" Heat {heat.HeatName} finished by {source}");


            var root = Root.SelectOne(_db, heat.LadleId.GetValueOrDefault());
            if (root != null)
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Dump, $" Heat {heat.HeatName} finished by {source}", comments);
            }
                
            

            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// A null id clears the stir performance and logs "none". The heat is read again after
        /// saving, so the application log shows the StirPerformanceId as stored.
        /// </summary>
        public ActionResponse UpdateStirPerformance(int heatId, int? stirPerformanceId, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            var stirPerformance = "none";
            if (stirPerformanceId != null)
            {
                var stirPerformanceLocation = StirPerformance.SelectOne(_db, (int)stirPerformanceId);

                if (stirPerformanceLocation == null)
                {
                    return new ActionResponse { Success = false, Result = $"StirPerformanceId {stirPerformanceId} not available" };
                }
                stirPerformance = stirPerformanceLocation.StirPerformanceName;
            }



            heat.StirPerformanceId = stirPerformanceId;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.StirPerformance, $" Schedule of Heat {heat.HeatName} StirPerformance {stirPerformance} changed by {source} ", comments, stirPerformance ?? "");
            var heatPostSave = Heat.SelectOne(_db, heatId);
            _log.LogInformation($"StirPerformance of {heatPostSave.HeatName} updated." +
                $" New: {stirPerformance} ({heatPostSave.StirPerformanceId})");
            return new ActionResponse { Success = true, Result = null };
        }
        /// <summary>
        /// A null id clears the ladle open type and logs "none". An unknown id fails before any
        /// change. The vHeat lookup result is not used afterwards.
        /// </summary>
        public ActionResponse UpdateLadleOpenType(int heatId, int? ladleOpenTypeId, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            var heatExist = vHeat.SelectMany(_db, $"HeatId = {heat.HeatId}").FirstOrDefault(); //Test for permissions                 

            var ladleOpenType = "none";
            if (ladleOpenTypeId != null)
            {
                var ladleOpenTypeObj = LadleOpenType.SelectOne(_db, (int)ladleOpenTypeId);

                if (ladleOpenTypeObj == null)
                {
                    return new ActionResponse { Success = false, Result = $"ladleOpenTypeId {ladleOpenTypeId} not available" };
                }
                ladleOpenType = ladleOpenTypeObj.LadleOpenTypeName;
            }

            heat.LadleOpenTypeId = ladleOpenTypeId;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LadleOpenType, $"  Heat {heat.HeatName} LadleOpenType {ladleOpenType} changed by {source} ", comments, ladleOpenType ?? "");
            return new ActionResponse { Success = true, Result = null };

        }
        /// <summary>
        /// Update the StirMinutes 1 and 2 of a Heat
        /// </summary>
        /// <param name="heatId">Heat</param>
        /// <param name="stirMinutes1">StirPerformance in minutes of step 1 for this heat</param>
        /// <param name="stirMinutes2">StirPerformance in minutes of step 2 for this heat</param>
        /// <param name="comments">Comments</param>
        /// <param name="source">Requestor</param>
        /// <returns></returns>
        public ActionResponse UpdateStirMinutes(int heatId, decimal stirMinutes1, decimal stirMinutes2, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            heat.StirMinutes1 = stirMinutes1;
            heat.StirMinutes2 = stirMinutes2;
            heat.Update();
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            if (stirMinutes1 > 0)
            {
                Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.StirMinutes1, $" Heat {heat.HeatName} Stir Minutes 1 {stirMinutes1}  by {source}", comments, $"{heat.StirMinutes1} min");
            }
            if (stirMinutes2 > 0)
            {
                Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.StirMinutes2, $" Heat {heat.HeatName} Stir Minutes 2 {stirMinutes2}  by {source}", comments, $"{heat.StirMinutes2} min");
            }

            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Update the LanceMinutes of a Heat
        /// </summary>
        /// <param name="heatId">Heat</param>
        /// <param name="lanceMinutes">LanceMinutes</param>
        /// <param name="comments">Comments</param>
        /// <param name="source">Requestor</param>
        /// <returns></returns>
        public ActionResponse UpdateLanceMinutes(int heatId, decimal lanceMinutes, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            heat.LanceMinutes = lanceMinutes;
            heat.Update();
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }            
            if (lanceMinutes > 0)
            {
                Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LanceMinutes, $" Heat {heat.HeatName} Lance Minutes 2 {lanceMinutes}  by {source}", comments, $"{heat.LanceMinutes}  min");
            }
   

            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// The flag is turned into minutes: true becomes 0.1, which is enough to count as used and
        /// to be logged. False becomes 0, which clears the value without a heat event.
        /// </summary>
        public ActionResponse UpdateLanceUsed(int heatId, bool value, string comments, string source)
        {
            if (value)
            {
                return UpdateLanceMinutes(heatId, 0.1M, comments, source);
            }
            return UpdateLanceMinutes(heatId, 0, comments, source);
        }

        /// <summary>
        /// Update the ArcMinutes of a Heat
        /// </summary>
        /// <param name="heatId">Heat</param>
        /// <param name="arcMinutes">ArcMinutes</param>
        /// <param name="comments">Comments</param>
        /// <param name="source">Requestor</param>
        /// <returns></returns>
        public ActionResponse UpdateArcMinutes(int heatId, decimal arcMinutes, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            heat.ArcMinutes = arcMinutes;
            heat.Update();
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $" Heat {heat.HeatName} Arc Minutes {arcMinutes}  by {source}", comments, $"{arcMinutes}");
            


            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Update the TapTemperature of a Heat
        /// </summary>
        /// <param name="heatId">Heat</param>
        /// <param name="tapTemperature">TapTemperature</param>
        /// <param name="comments">Comments</param>
        /// <param name="source">Requestor</param>
        /// <returns></returns>
        public ActionResponse UpdateTapTemperature(int heatId, decimal tapTemperature, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }

            heat.TapTemperature = tapTemperature;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $" Heat {heat.HeatName} Tap Temperature {tapTemperature}  by {source}", comments, $"{tapTemperature}");



            return new ActionResponse { Success = true, Result = null };
        }
        /// <summary>
        /// Remember the workers who signed off a Heat. 
        /// </summary>
        /// <param name="heatId">Heat</param>
        /// <param name="heatWorkersCSV">CSV string of Worker ids</param>
        /// <param name="source">Requestor</param>
        public ActionResponse UpsertWorkers(int heatId, string heatWorkersCSV, string comments, string source)
        {
            var heatExist = Heat.SelectOne(_db, heatId);
            if(heatExist == null )
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist"};
            }
            
            
            var heat = heatExist;
            var allWorkers=Worker.SelectMany(_db);
            List<int> workerList = new();
           
            foreach (string s in heatWorkersCSV.Split(','))
            {
                int WorkerId;
                if (int.TryParse(s, out WorkerId)) {
                    // The id must match exactly one worker in the full worker list, which is
                    // loaded once before the loop.
                    if (allWorkers.Where(z=>z.WorkerId==WorkerId).Count()==1)
                    {
                        var hw = new HeatWorker(_db);
                        hw.HeatId = heat.HeatId;
                        hw.WorkerId = WorkerId;
                        hw.InsertOrUpdate();
                        workerList.Add(WorkerId);
                    }
                } else
                    continue;
            }

            // Find Operators of this heat that are not in our updated list and delete them
            var heatWorkers = HeatWorker.SelectMany(_db, $"HeatId={heat.HeatId}");
            foreach (var hw in heatWorkers)
            {
                if (!workerList.Contains(hw.WorkerId))
                {
                    hw.Delete();
                }
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $" Heat {heat.HeatName} updated OperatorList  by {source} ", comments, "");
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Routes a date edit to the matching lifecycle method by its display label, which must
        /// match exactly, including case and spaces. The heat's current EAF name or caster name is
        /// passed through, so only the time changes, and a null value undoes that step.
        /// </summary>
        public ActionResponse UpdateHeatDateTimes(int heatId, string heatDateTimeEnum, DateTime? value, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatId {heatId} does not exist" };
            }
            switch (heatDateTimeEnum)
            {
                case "Start Time":
                    return this.UpdateEafStart(heatId, heat.HeatName, heat.EAFName, value, "from UpdateHeatDateTimes", source);
                case "Tap Time":
                    return this.UpdateEafTap(heatId, heat.EAFName, value, "from UpdateHeatDateTimes", source);
                case "Ladle Open Time":
                    return this.UpdateLadleOpen(heatId, heat!.CasterName, value, "from UpdateHeatDateTimes", source);
                case "Ladle Close Time":
                    return this.UpdateLadleClose(heatId, heat!.CasterName, value, "from UpdateHeatDateTimes", source);
                case "Finish Time":
                    return this.UpdateFinishedTime(heatId, value, "from UpdateHeatDateTimes", source);
                default:
                    return new ActionResponse { Success = false, Result = "Datetime to change not found" };
            }

            
        }
        /// <summary>
        /// Update the caster position of the heat in sequence for Casting
        /// </summary>
        /// <param name="heatId">Heat to update</param>
        /// <param name="firstInSequence">set to true if the Heat is the first of the caster's sequence, else: false</param>
        /// <param name="casterInComments">Used when it's first in sequence to set the caster</param>
        /// <returns>ActionResponse</returns>
        public ActionResponse UpdateFirstInSequence(int heatId, bool firstInSequence, string casterInComments = "", string source = "api")
        {
            var heat = Heat.SelectOne(_db, heatId);
            heat.HeatInSequence = firstInSequence ? 1 : null;
            if (!String.IsNullOrWhiteSpace(casterInComments))
            {
                heat.CasterCode = (casterInComments == "CAS1") ? 1 : 2;
            }
            heat.Update();

            // The named placeholders are filled by position from the arguments that follow.
            _log.LogInformation("Set Heat {HeatName} First in Sequence: {FirstInSequence}. {casterInComments}. Source: {source}",
                    heat.HeatName, firstInSequence, casterInComments, source);

            return new ActionResponse()
            {
                Success = true,
                Result = "Heat updated successfuly"
            };
        }
        #region XML
        /// <summary>
        /// Updates Heat Creation
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="eafName"></param>
        /// <param name="eafStartTime"></param>
        /// <returns></returns>
        public ActionResponse XMLHeatStart(string heatName, string eafName, DateTime eafStartTime)
        {
            return this.UpdateEafStart(0, heatName, eafName, eafStartTime, "", "xml");
        }


        /// <summary>
        /// Updates Heat EAF Tap
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="eafName"></param>
        /// <param name="timeStamp"></param>
        /// <param name="comments"></param>
        /// <returns></returns>
        public ActionResponse XMLUpdateEafTap(string heatName, string eafName, DateTime timeStamp, string comments, string source)
        {
            var resultCreate = CreateOrFirst(heatName, "xml");
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null )
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " could not be created" };
            }

            var location = Location.SelectMany(_db, "LocationName = '" + EscapeSql(eafName) + "'").FirstOrDefault();
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = "Location " + eafName + " does not exist" };
            }

               
            return this.UpdateEafTap(heat.HeatId, eafName, timeStamp, comments, source);
        }
       
        /// <summary>
        /// Updates Ladle open
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="locationName"></param>
        /// <param name="timeStamp"></param>
        /// <param name="comments"></param>
        /// <returns></returns>
        public ActionResponse XMLUpdateLadleOpen(string heatName, string locationName, DateTime timeStamp, string comments, string source)
        {

            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {                
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }   
            var casterName = this.DetermineCasterName(locationName);
            return this.UpdateLadleOpen(heat.HeatId, casterName, timeStamp, comments, source);
        }

        /// <summary>
        /// Updates Ladle close
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="locationName"></param>
        /// <param name="timeStamp"></param>
        /// <param name="comments"></param>
        /// <returns></returns>
        public ActionResponse XMLUpdateLadleClose(string heatName, string locationName, DateTime timeStamp, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }
            var casterName = this.DetermineCasterName(locationName);
            return this.UpdateLadleClose(heat.HeatId, casterName, timeStamp, comments, source);
        }

        /// <summary>
        /// Resolves the stir performance by exact name; an unknown name fails without touching the
        /// heat.
        /// </summary>
        public ActionResponse XMLUpdateStirPerformance(string heatName, string stirPerformanceName, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            var stirPerformance = StirPerformance.SelectMany(_db, "StirPerformanceName='" + EscapeSql(stirPerformanceName) + "'").FirstOrDefault();
            if (stirPerformance == null)
            {
                return new ActionResponse { Success = false, Result = "StirPerformanceName " + stirPerformanceName + " does not exist" };
            }

            return this.UpdateStirPerformance(heat.HeatId, stirPerformance.StirPerformanceId, comments, source);
        }

        /// <summary>
        /// Only one worker id is passed, so UpsertWorkers replaces the heat's whole operator list
        /// with this single worker.
        /// </summary>
        public ActionResponse XMLUpdateSandingOperator(string heatName, string value, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            var worker = Worker.SelectMany(_db, "WorkerName='" + EscapeSql(value) + "'").FirstOrDefault();
            if (worker == null)
            {
                return new ActionResponse { Success = false, Result = "Worker " + value + " does not exist" };
            }

            return this.UpsertWorkers(heat.HeatId, worker.WorkerId.ToString(), comments, source);
        }
        /// <summary>
        /// Update LadleOpenType from xml
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="ladleOpenTypeName"></param>
        /// <returns></returns>
        public ActionResponse XMLUpdateLadleOpenType(string heatName, string ladleOpenTypeName, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            var ladleOpenType = LadleOpenType.SelectMany(_db, "LadleOpenTypeName='" + EscapeSql(ladleOpenTypeName) + "'").FirstOrDefault();
            if (ladleOpenType == null)
            {
                return new ActionResponse { Success = false, Result = "LadleOpenType " + ladleOpenTypeName + " does not exist" };
            }

            return this.UpdateLadleOpenType(heat.HeatId, ladleOpenType.LadleOpenTypeId, null, source);
        }

        public ActionResponse XMLUpdatePositionInSequence(string heatName, bool firstInSequence, string casterInComments)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            return UpdateFirstInSequence(heat.HeatId, firstInSequence, casterInComments, "xml");
        }

        /// <summary>
        /// Only the exact lowercase string "true" counts as used. "True", "1" or "yes" all become
        /// false and set lance minutes to 0.
        /// </summary>
        public ActionResponse XMLUpdateLanceUsed(string heatName, string value, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            return this.UpdateLanceUsed(heat.HeatId, value == "true", comments, source);
        }

        /// <summary>
        /// Text that decimal.TryParse cannot read fails without touching the heat. TryParse follows
        /// the current culture's decimal separator.
        /// </summary>
        public ActionResponse XMLUpdateLanceMinutes(string heatName, string value, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            decimal lanceMinutes;
            if (decimal.TryParse(value, out lanceMinutes))
            {
                return this.UpdateLanceMinutes(heat.HeatId, lanceMinutes, comments, source);
            }

            return new ActionResponse { Success = false, Result = "value " + value + " is not a valid number" };
        }

        /// <summary>
        /// Same parsing rule as lance minutes; an unparsable value fails before the heat is
        /// touched.
        /// </summary>
        public ActionResponse XMLUpdateArcMinutes(string heatName, string value, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            decimal arcMinutes;
            if (decimal.TryParse(value, out arcMinutes))
            {
                return this.UpdateArcMinutes(heat.HeatId, arcMinutes, comments, source);
            }

            return new ActionResponse { Success = false, Result = "value " + value + " is not a valid number" };
        }

        /// <summary>
        /// Same parsing rule as lance minutes; an unparsable value fails before the heat is
        /// touched.
        /// </summary>
        public ActionResponse XMLUpdateTapTemperature(string heatName, string value, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }

            decimal tapTemperature;
            if (decimal.TryParse(value, out tapTemperature))
            {
                return this.UpdateTapTemperature(heat.HeatId, tapTemperature, comments, source);
            }

            return new ActionResponse { Success = false, Result = "value " + value + " is not a valid number" };
        }

        /// <summary>
        /// TryParse results are ignored, so an unparsable or empty value becomes 0. It is stored as
        /// 0 and produces no stir event.
        /// </summary>
        public ActionResponse XMLUpdateStirMinutes(string heatName, string stirMinutes1, string stirMinutes2, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }
            decimal stirMinute1;
            Decimal.TryParse(stirMinutes1, out stirMinute1);
            decimal stirMinute2;
            Decimal.TryParse(stirMinutes2, out stirMinute2);
            return this.UpdateStirMinutes(heat.HeatId, stirMinute1, stirMinute2, comments, source);
        }

        /// <summary>
        /// Resolves names to ids before calling Reladle, and both ladle lookups accept only
        /// ladle-type roots. The old ladle is optional: if its name matches no ladle the check is
        /// skipped, but if it does match, it must be the ladle currently on the old heat.
        /// </summary>
        public ActionResponse XMLReladle(string heatName, string ladleName, string oldHeatName, string oldLadleName, DateTime timestamp, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(heatName) + "'").FirstOrDefault();
            var ladle = Root.SelectMany(_db, $"RootName = '{EscapeSql(ladleName)}' and RootTypeId = {(int)RootTypeEnum.Ladle}").FirstOrDefault();
            var oldHeat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(oldHeatName) + "'").FirstOrDefault();
            var oldLadle = Root.SelectMany(_db, $"RootName = '{EscapeSql(oldLadleName)}' and RootTypeId = {(int)RootTypeEnum.Ladle}").FirstOrDefault();

            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $" Heat {heatName} was not found" };
            }
            if (ladle == null)
            {
                return new ActionResponse { Success = false, Result = $"Ladle {ladleName} was not found" };
            }
            if (oldHeat == null)
            {
                return new ActionResponse { Success = false, Result = $" OldHeat {oldHeatName} was not found" };
            }
            if (oldLadle != null && oldLadle.RootId != oldHeat.LadleId)
            {
                return new ActionResponse { Success = false, Result = $" Old Ladle {oldLadleName} was not assigned to {oldHeatName}" };
            }

            return Reladle(heat.HeatId, ladle.RootId, oldHeat.HeatId, timestamp, comments, source);
        }
        /// <summary>
        /// Check for heats that are reporting a ladle assigned that does not match the programmed ladle
        /// </summary>
        /// <param name="heatName">HeatName</param>
        /// <param name="ladleName">Ladle</param>
        /// <param name="source">Requestor</param>
        public void XMLCheckBadReportedLadle(string heatName, string ladleName, string source)
        {
            //Get heat to see whats the programmed ladle
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return;
            }
            //Get the Ladle that eas reported
            var reportedRoot = Root.SelectMany(_db, $"RootName='{EscapeSql(ladleName)}' and RootTypeId={(int)RootTypeEnum.Ladle}").FirstOrDefault();
            if (reportedRoot == null)
            {
                return;
            }
            var currentRoot = Root.SelectMany(_db, $"RootId='{heat.LadleId}'").FirstOrDefault();
            if (currentRoot == null)
            {
                return;
            }
            if (reportedRoot.RootId != currentRoot.RootId)
            {
                currentRoot.NeedsAttention = true;
                currentRoot.AttentionComments = $"Ladle {reportedRoot.RootName} was assigned to this very heat {heat.HeatName} by {source} ";
                currentRoot.Update();
                _log.LogInformation(currentRoot.AttentionComments);

            }
            return;
        }

        /// <summary>
        /// Updates Heat with Drain Eaf
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="eventValue"></param>
        /// <param name="eventComment"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public ActionResponse XmlUpdateDrainHeat(string heatName, string eventValue, string eventComment, string xml)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }
            heat.DrainHeat = true;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.DrainHeat, $" Heat {heat.HeatName} DrainHeat {eventValue}  by {xml}", eventComment, eventValue ?? "");
            return new ActionResponse { Success = true, Result = null };

        }
        /// <summary>
        /// Updates Heat with Drain Ladle
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="eventValue"></param>
        /// <param name="eventComment"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public ActionResponse XmlUpdateDrainLadle(string heatName, string eventValue, string eventComment, string xml)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "HeatName " + heatName + " does not exist" };
            }
            heat.DrainLadle = true;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.DrainLadle, $" Heat {heat.HeatName} DrainLadle {eventValue}  by {xml}", eventComment, eventValue ?? "");
            return new ActionResponse { Success = true, Result = null };

        }

        /// <summary>
        /// Logs an unknown XML event for a specific heat to preserve raw data
        /// </summary>
        /// <param name="eventName">Name of the unknown event from XML</param>
        /// <param name="heatName">Heat name from the event</param>
        /// <param name="value">Event value from XML</param>
        /// <param name="comments">Event comments from XML</param>
        /// <param name="source">Source of the event</param>
        /// <returns>ActionResponse indicating success or failure</returns>
        public ActionResponse XMLLogUnknownEvent(string eventName, string heatName, string value,
            string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"HeatName {heatName} does not exist" };
            }

            // Log the unknown event with original data preserved
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Unknown, eventName ?? "", comments, value);
            
            return new ActionResponse { Success = true, Result = $"Event {eventName} logged into heat {heatName} from {source}" };
        }
        #endregion

        /// <summary>
        /// Only the exact location name "CasterInboard" gives "CAS1"; every other name, including
        /// null, gives "CAS2", which the update methods then store as caster code 2.
        /// </summary>
        private string DetermineCasterName(string locationName)
        {
            if(locationName == "CasterInboard")
            {
                return "CAS1";
            }
            else
            {
                return "CAS2";
            }
        }
    }
}
