/*
 * Reads and changes heat records and their links to ladles, tundishes, locations, workers and
 * timestamps, while the XML-fed methods resolve a heat by name and then delegate to the id-based
 * ones. All work uses the Database opened in the constructor, with SQL filters built as text and
 * EscapeSql applied to text values. Entities are saved with Insert, Update or Delete, then logged
 * as heat or root events through Helpers, and ladle metrics or the dress cache are refreshed from
 * the close time when one is known. RemoveSourceEventForLadle and UpdateSourceEventForLadle keep
 * each heat's SourceEvent on its ladle at its close time. Results come back as an ActionResponse
 * carrying Success and a result such as an id or a message.
 */
using CommonLibrary.Database;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using bravilor;
using SYTENEX.REF.Models;
using System.Data;
using System.Data.SqlClient;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Each instance owns its own Database object, so every call on one instance, including the
    /// nested calls these methods make to each other, shares one connection.
    /// </summary>
    public class HeatDAL
    {
        /// <summary>
        /// Every query and write here goes through this object, including the ones inside Helpers
        /// calls, which receive it as their first argument.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<HeatDAL> _log;
        /// <summary>
        /// Used only in UpdateCollidingHeatsStatus, to obtain a TaskGroupInstanceDAL when a
        /// colliding closed heat is finished.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public HeatDAL(ILogger<HeatDAL> logger, IConfiguration configuration, IServiceProvider serviceProvider)
        {
            _db = new Database();
            _cfg = configuration;
            _serviceProvider = serviceProvider;
            _log = logger;
            // The connection is opened here with the REF connection string, so methods can query
            // as soon as the instance exists.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        /// <summary>
        /// Doubles each single quote so that a text value can sit inside a single-quoted SQL
        /// literal without ending it early: a'b becomes a''b. Null stays null, and string
        /// interpolation then writes it as nothing, which gives the literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the id of the first heat with exactly this name, or creates a new heat. On
        /// success Result holds the HeatId as an int, which UpdateEafStart casts back directly.
        /// </summary>
        public ActionResponse CreateOrFirst(string heatName, string source)
        {
            var heat = Heat.SelectMany(_db, $"HeatName = '{EscapeSql(heatName)}'")
                .FirstOrDefault();

            if (heat != null) 
            { 
                return new ActionResponse()
                {
                    Success = true,
                    Result = heat.HeatId
                };
            } 
            else
            {
                // Create repeats the name check, so a heat with this name inserted between the two
                // queries makes this call return a failure message instead of an id.
                return Create(heatName, source);
            }
        }

        /// <summary>
        /// Inserts a heat with the given name at the end of the schedule order and returns the new
        /// identity as Result. It returns a failure message when the name is already taken or when
        /// no identity comes back.
        /// </summary>
        public ActionResponse Create(string heatName, string source)
        {
            List<Heat> currentHeats = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'");
            // Any existing row with this name blocks creation, hidden heats included, because the
            // filter does not look at Hidden.
            if (currentHeats.Count > 0)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat {heatName} already exists"
                };
            }

            var newHeat = new Heat(_db);
            newHeat.HeatName = heatName;
            // New heats join the end of the schedule: when the highest SortOrder is 7 the new heat
            // gets 8, and with no ordered heats it gets 1.
            newHeat.SortOrder = GetNextSortOrder();

            var result = newHeat.Insert();
            // Only a valid identity counts as success; the Identity32 value read below depends on
            // this check having passed.
            if (!result.IdentityValid())
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat {heatName} can not be created (Identity)"
                };
            }
            int newId = result.Identity32!.Value;
            // The event is logged after the insert, so it refers to a heat that is already stored,
            // and source names the caller in the text.
            Helpers.LogHeatEvent(_db, newHeat, HeatEventTypeEnum.Schedule, $" Heat {newHeat.HeatName} created by {source}", "", "", "", "");

            return new ActionResponse()
            {
                Success = true,
                Result = newId
            };
        }
        /// <summary>
        /// Removes a heat, or hides it when an EAF start is recorded. Before anything changes, the
        /// heat must exist both in the Heat table and in the vHeat view.
        /// </summary>
        public ActionResponse DeleteHeat(int heatId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            //Check if the heat exists in the REF.vHeat view
            var heatView = vHeat.SelectMany(_db, $"HeatId = {heat.HeatId}")
                .FirstOrDefault();
            if (heatView == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist 2"
                };
            }
        
            // If the heat already has an EAF start time it is hidden instead of deleted
            if (heat.EAFStartTime.HasValue)
            {
                // A hidden heat keeps its row and all related rows. The latest mode of
                // GetLadleHeats leaves it out through its Hidden = 0 filter.
                heat.Hidden = true;
                heat.Update();
                Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Delete, $" Heat {heat.HeatName} hidden by {source}");

                return new ActionResponse()
                {
                    Success = true,
                    Result = null 
                };
            }

            // Worker links and every SourceEvent whose identifier is this heat, on any ladle, are
            // deleted along with the heat. Unlike RemoveSourceEventForLadle, this does not move
            // the events' task group instances anywhere first.
            HeatWorker.Delete(_db, $"HeatId={heat.HeatId}");
            heat.Delete();
            SourceEvent.Delete(_db, $"identifier={heat.HeatId}");

            // Ladle figures are recalculated only when the heat had a close time, starting from
            // that time. The LadleId and LadleCloseTime used come from the object loaded at the
            // top of the method.
            if (heat.LadleCloseTime.HasValue)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
                Helpers.UpdateDressCache(_db, heat.LadleId, heat.LadleCloseTime);
            }
            // The delete event is logged last, using the heat object loaded earlier, because its
            // row has already been deleted.
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Delete, $" Heat {heat.HeatName} deleted by {source}");

            return new ActionResponse()
            {
                Success = true,
                Result = null
            };
        }

        /// <summary>
        /// Removes the SourceEvent of a heat in a ladle and moves its task group instances
        /// to the previous SourceEvent of that ladle.
        /// </summary>
        /// <param name="rootId">LadleId past and future as passed in</param>
        /// <param name="heatId">HeatId of Heat about to change</param>
        /// <returns  cref="ActionResponse"></returns> 
        private ActionResponse RemoveSourceEventForLadle(int? rootId, int heatId)
        {
            // The heat row is used only to confirm the heat exists and to supply HeatId. rootId
            // comes from the caller because callers such as UpdateLadleAssignment and
            // UpdateCollidingHeatsStatus have already changed or cleared the heat's LadleId by the
            // time they call this.
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat with HeatId {heatId} not found. Couldn't remove Source Event",
                };
            }

            // Only the first matching event is handled. When there is none, nothing changes and
            // success is still returned.
            var sourceEvent = SourceEvent.SelectMany(_db, $"Identifier = {heat.HeatId} and RootId = {rootId}")
                .FirstOrDefault();
            if (sourceEvent != null)
            {
                // Starts at the removed event's time and is pulled back to the earliest previous
                // SourceEvent that receives a moved task group instance, so metric recalculation
                // covers every timestamp that changed.
                DateTime lastSourceEventTime = sourceEvent.Timestamp;

                // Example: the removed event is at 10:00 and holds instances of task groups 5 and
                // 6, and the previous event at 08:00 already holds a group 6 instance. The group 5
                // instance moves to the 08:00 event, the group 6 instance is deleted, and metrics
                // are rebuilt from 08:00.
                var taskGroupInstances = TaskGroupInstance.SelectMany(_db, $"SourceEventId={sourceEvent.SourceEventId}");
                if (taskGroupInstances != null)
                {
                    foreach(var taskGroupInstance in taskGroupInstances)
                    {
                        // This query depends only on the removed event, so each pass of the loop
                        // finds the same event: the latest one on this ladle before the removed
                        // timestamp.
                        var newSourceEvent = SourceEvent.SelectMany(_db, $"RootId = {rootId} and [Timestamp]<'{sourceEvent.Timestamp}'", "Timestamp desc")
                            .FirstOrDefault();
                        if (newSourceEvent == null)
                        {
                            // With no earlier event on the ladle the instance has nowhere to go,
                            // so it is deleted rather than left pointing at the event deleted
                            // below.
                            _log.LogWarning($"TGI {taskGroupInstance.TaskGroupInstanceId} was deleted because there was no previous Source Event");
                            taskGroupInstance.Delete();
                            continue;
                        }

                        // The check runs after earlier moves in this same loop, so a second
                        // instance of the same task group finds the first one already moved and is
                        // deleted. As a result, at most one instance of each task group arrives at
                        // the earlier event from this removal.
                        var taskGroupInstanceTest = TaskGroupInstance.SelectMany(_db, $"SourceEventId={newSourceEvent.SourceEventId} and TaskGroupId={taskGroupInstance.TaskGroupId}")
                            .FirstOrDefault();

                        if (taskGroupInstanceTest == null)
                        {
                            taskGroupInstance.SourceEventId = newSourceEvent.SourceEventId;
                            taskGroupInstance.Update();

                            // The query only returns events earlier than the removed one, so the
                            // first successful move already lowers the start time to that event's
                            // time.
                            if (newSourceEvent.Timestamp < lastSourceEventTime)
                            {
                                lastSourceEventTime = newSourceEvent.Timestamp;
                            }
                        } 
                        else
                        {
                            _log.LogWarning($"TGI {taskGroupInstance.TaskGroupInstanceId} was deleted because there was a previous TGI with the same Task Group");
                            taskGroupInstance.Delete();
                        }
                        
                    }
                }
                
                // Dress cache rows that point at the event in either role are removed before the
                // event itself, so none is left referring to a deleted SourceEventId.
                DressCache.Delete(_db, $"SourceEventId={sourceEvent.SourceEventId}");
                DressCache.Delete(_db, $"InstallSourceEventId={sourceEvent.SourceEventId}");

                sourceEvent.Delete();

                // Ladle metrics are rebuilt from the earliest affected time, or from the removed
                // event's time when no task group instance was moved.
                Helpers.UpdateLadleMetrics(_db, rootId, lastSourceEventTime);
            }

            return new ActionResponse()
            {
                Success = true,
                Result = null
            };
        }


        /// <summary>
        /// Creates a new SourceEvent or updated exitist one with the closing time of the ladle.
        /// </summary>
        /// <param name="heatId">HeatId of Heat about to change</param>
        /// <returns  cref="ActionResponse"></returns>
        private ActionResponse UpdateSourceEventForLadle(int heatId)
        {
            // The heat is reloaded from the database here. Callers must therefore save LadleId and
            // LadleCloseTime before calling, as UpdateLadleClose and UpdateLadleAssignment do with
            // heat.Update().
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat with HeatId {heatId} not found. Couldn't create Source Event",
                };
            }
            // A LadleId of null and a LadleId of 0 both count as having no ladle.
            if (heat.LadleId == null || heat.LadleId == 0)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName '{heat.HeatName}' does not have a Ladle assigned",
                };
            }
            // Without a close time there is no timestamp for the event. An event is therefore
            // created or moved only from a stored close time, and a heat that is not yet closed
            // gets a failure response here.
            if (heat.LadleCloseTime == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName '{heat.HeatName}' does not have a LadleCloseTime set",
                };
            }

            var sourceEvent = SourceEvent.SelectMany(_db, $"Identifier = {heat.HeatId} and RootId = {heat.LadleId}")
                    .FirstOrDefault();

            // Recalculation must start at the earlier of the old and new event times so that
            // everything between them is rebuilt. Moving an event from 10:00 to 09:30 restarts at
            // 09:30, and moving it from 09:00 to 09:30 restarts at 09:00. A new event starts at
            // its own close time.
            var attemptSourceEventAt = heat.LadleCloseTime.Value;
            if (sourceEvent == null) 
            {
                sourceEvent = new SourceEvent(_db)
                {
                    Identifier = heatId,
                    RootId = heat.LadleId.Value,
                    Timestamp = heat.LadleCloseTime.Value,
                };
                sourceEvent.Insert();
            } else
            {
                attemptSourceEventAt = sourceEvent.Timestamp < heat.LadleCloseTime.Value ? sourceEvent.Timestamp : heat.LadleCloseTime.Value;
                sourceEvent.Timestamp = heat.LadleCloseTime.Value;
                sourceEvent.Update();
            }

            // Metrics and dress cache both restart at the same time, on the ladle the event
            // belongs to, and Result returns the event's SourceEventId.
            Helpers.UpdateLadleMetrics(_db, heat.LadleId, attemptSourceEventAt);
            Helpers.UpdateDressCache(_db, heat.LadleId, attemptSourceEventAt);

            return new ActionResponse()
            {
                Success = true,
                Result = sourceEvent.SourceEventId
            };
        }

        /// <summary>
        /// Records a transfer from the old heat to the new heat. The new heat is linked back to the
        /// old one, takes timestamp as its tap start and gets newRootId as its ladle. The old heat
        /// is linked forward, finished at timestamp and removed from the schedule order. Both heats
        /// and the new root must exist.
        /// </summary>
        public ActionResponse Reladle(int newHeatId, int newRootId, int oldHeatId, DateTime timestamp, string comments, string source)
        {
            var newHeat = Heat.SelectMany(_db, $"HeatId = '{newHeatId}'")
                .FirstOrDefault();

            var oldHeat = Heat.SelectMany(_db, $"HeatId = '{oldHeatId}'")
                .FirstOrDefault();

            var newRoot = Root.SelectMany(_db, $"RootId = {newRootId}")
                .FirstOrDefault();

            // The old root comes from the old heat's current ladle, read before oldHeat is changed
            // below. It may be null, and it is then shown as Unknown in the event texts.
            var oldRoot = Root.SelectMany(_db, $"RootId = {oldHeat.LadleId}")
                .FirstOrDefault();

            newHeat.ReladledFromHeatId = oldHeat.HeatId;
            newHeat.TapStartTime = timestamp;
            // Only the new heat's ladle changes. The old heat keeps its LadleId, so its ladle's
            // metrics can be refreshed below.
            newHeat.LadleId = newRoot.RootId;

            oldHeat.ReladledToHeatId = newHeat.HeatId;
            oldHeat.FinishedTime = timestamp;
            // Clearing SortOrder takes the old heat out of the schedule ordering, as DumpNow and
            // UpdateFinishedTime also do when a heat finishes.
            oldHeat.SortOrder = null;

            newHeat.Update();
            oldHeat.Update();

            // The new ladle is refreshed from the new heat's close time only when that heat has
            // one.
            if (newHeat.LadleCloseTime.HasValue)
            {
                Helpers.UpdateLadleMetrics(_db, newHeat.LadleId, newHeat.LadleCloseTime);
            } 

            // FinishedTime was just set to timestamp, so the old ladle is refreshed from the
            // reladle time on every call.
            if (oldHeat.FinishedTime.HasValue)
            {
                Helpers.UpdateLadleMetrics(_db, oldHeat.LadleId, oldHeat.FinishedTime);
            }

            var rootName = (oldRoot == null) ? "Unknown" : oldRoot.RootName;
            // Both heats get an event with the same text, so the transfer shows in each heat's
            // history. The old root gets a root event only when it was found.
            Helpers.LogHeatEvent(_db, newHeat, HeatEventTypeEnum.Reladle, $"reladled by {source} from {rootName} to {newRoot.RootName}", comments, "", "", "");
            Helpers.LogHeatEvent(_db, oldHeat, HeatEventTypeEnum.Reladle, $"reladled by {source} from {rootName} to {newRoot.RootName} ", comments, "", "", "");

            Helpers.LogRootEvent(_db, newRoot, RootEventTypeEnum.Reladle, $"reladled by {source}", comments);
            if (oldRoot != null) 
            { 
                Helpers.LogRootEvent(_db, oldRoot, RootEventTypeEnum.Reladle, $"reladled by {source}", comments);
            }

            return new ActionResponse
            {
                Success = true,
                Result = $"reladled {oldHeat.HeatName} in {rootName} to {newHeat.HeatName} in {newRoot.RootName} "
            };
        }

        /// <summary>
        /// Marks a heat as dumped and finished at the current UTC time, drops it from the schedule
        /// order, and refreshes its ladle's metrics. The ladle root is read before the update and
        /// gets a root event only when it is found.
        /// </summary>
        public ActionResponse DumpNow(int heatId, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, $"HeatId = {heatId}")
                .FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"No Heat Id"
                };
            }
            var root = Root.SelectMany(_db, $"RootId = {heat.LadleId}")
                .FirstOrDefault();

            heat.IsDumped = true;
            heat.FinishedTime = DateTime.UtcNow;
            heat.SortOrder = null;
            heat.Update();
            // Metrics restart from LadleCloseTime, not from the FinishedTime just set.
            Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Dump, $" Heat {heat.HeatName} `Dumped by {source}", comments);
            _log.LogInformation($" Heat {heat.HeatName} Dumped by {source}");

            if (root != null)
            { 
                Helpers.LogRootEvent(_db, root,  RootEventTypeEnum.Dump, $" Heat {heat.HeatName} Dumped by {source}", comments);
            }
            return new ActionResponse
            {
                Success = true,
                Result = $"dumped {heat.HeatName} "
            };
        }


        /// <summary>
        /// Returns heat ids in display order together with a dictionary of HeatDTO keyed by HeatId.
        /// It works in two modes: latest with no heat name builds the live board plus recent
        /// history for each open ladle, and anything else runs a name search or a time-window
        /// query.
        /// </summary>
        public LadleHeatsFor24HLogDTO GetLadleHeats(DateTime? start, DateTime? end, string heatName, string interval,  int? filterLadleId=default)
        {
            // The latest interval combined with a non-empty heatName falls through to the search
            // branch below.
            if (interval == "latest" && string.IsNullOrEmpty(heatName))
            {
                // The last argument caps the row count, so this is the single most recently closed
                // heat that is also finished, and it comes first in the order.
                var oneHeatPerLadle = vHeat.SelectMany(_db, $"LadleCloseTime is not null and FinishedTime is not null", "LadleCloseTime DESC", 1);
                // The unfinished, non-hidden heats follow. They are ordered by ladle open time,
                // with never-opened heats pushed last by the 9999-12-31 default, then by
                // SortOrder, with unordered heats pushed last by 9999.
                var allLadleHeats = vHeat.SelectMany(_db, $"FinishedTime is null and Hidden = 0", "COALESCE(LadleOpenTime,'9999-12-31') ASC, COALESCE(SortOrder,9999) ASC, COALESCE(Hidden,9999) ASC");
                // The two lists cannot overlap, since one requires FinishedTime to be set and the
                // other requires it to be null, so the HeatId dictionary built below meets no
                // duplicate keys.
                oneHeatPerLadle.AddRange(allLadleHeats);
                // A ladle counts as in use when one of its unfinished heats has been opened but
                // not yet closed. Each such LadleId is listed once.
                var ladleIdsInUse = allLadleHeats
                    .Where(h => h.LadleId != null && h.LadleOpenTime != null && h.LadleCloseTime == null)
                    .Select(h => h.LadleId!.Value)
                    .Distinct()
                    .ToList();

                var addHeats = new List<vHeat>();
                // The NOT IN list is built only when some ladle is in use. It then holds at least
                // those ladles' heats, so the list is never empty.
                if (ladleIdsInUse.Any())
                {
                    var addHeatsIds = oneHeatPerLadle
                        .Select(h => h.HeatId)
                        .ToList();
                    var all = string.Join(",", addHeatsIds);
                    
                    foreach (var ladleInUseId in ladleIdsInUse)
                    {
                        // For each ladle in use, up to four other heats of that ladle become
                        // history, newest opened first, with HeatId breaking ties. Because each
                        // query filters on a single ladle, different ladles contribute different
                        // heats.
                        var appendHeats = vHeat.SelectMany(_db, $"LadleId = {ladleInUseId} AND HeatId NOT IN ({all})", "COALESCE(LadleOpenTime,'9999-12-31') DESC, HeatId DESC", 4);
                        addHeats.AddRange(appendHeats);
                    }
                }
                // order and historicalOrder keep the display sequence, while heats and
                // historicalHeats hold the DTOs for lookup by id.
                var results = new LadleHeatsFor24HLogDTO
                {
                    order = oneHeatPerLadle.Select(z => z.HeatId).ToArray(),
                    heats = oneHeatPerLadle.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x),
                    historicalOrder = addHeats.Select(z => z.HeatId).ToArray(),
                    historicalHeats = addHeats.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x),
                };

                return results;
            }
            else
            {
                var whereClause = "";
                // A name search ignores the time window. An asterisk becomes the SQL % wildcard,
                // so 1234* matches every name starting with 1234. An empty heatName that is not
                // null produces like '' and matches only empty names.
                if (heatName != null)
                { 
                    whereClause = "HeatName like '" + EscapeSql(heatName.Replace("*", "%")) + "'";
                }
                else
                {
                    // With no interval, the window defaults to the last 24 hours. Given start and
                    // end values are converted to UTC first.
                    var triggerStart = start.HasValue ? start.Value.ToUniversalTime() : DateTime.UtcNow.Subtract(TimeSpan.FromDays(1));
                    var triggerEnd = end.HasValue ? end.Value.ToUniversalTime() : DateTime.UtcNow;
                    if (!string.IsNullOrWhiteSpace(interval))
                    {
                        // The 24h and 12h intervals replace any given start and end with a window
                        // ending now. Any other interval value keeps the start and end set above.
                        switch (interval)
                        {
                            case "24h":
                                triggerStart = DateTime.UtcNow.Subtract(TimeSpan.FromDays(1));
                                triggerEnd = DateTime.UtcNow;
                                break;
                            case "12h":
                                triggerStart = DateTime.UtcNow.Subtract(TimeSpan.FromHours(12));
                                triggerEnd = DateTime.UtcNow;
                                break;
                        } 
                    }

                    // Scheduled and future heats are included regardless of time, along with any
                    // heat whose tap start falls inside the window. With interval 12h at 14:00
                    // UTC, taps from 02:00 to 14:00 are included. The s format writes times as
                    // yyyy-MM-ddTHH:mm:ss.
                    whereClause = $"HeatStateId in ({(int)Models.HeatStateEnum.Scheduled},{(int)Models.HeatStateEnum.Future}) " +
                        $"or TapStartTime between '{triggerStart:s}' and '{triggerEnd:s}' ";
                }

                if (filterLadleId != null)
                {
                    // The parentheses keep the OR above inside the ladle filter, so LadleId
                    // restricts both halves of that condition, and a name search as well.
                    whereClause = $"({whereClause}) AND LadleId = {filterLadleId.Value}"; 
                }

                
                // Heats are sorted like the live board: opened heats by open time, unopened ones
                // last, then by SortOrder.
                var heats = vHeat.SelectMany(_db, whereClause, "COALESCE(LadleOpenTime,'9999-12-31') ASC, COALESCE(SortOrder,9999) ASC");

                var results = new LadleHeatsFor24HLogDTO
                {
                    order = heats.Select(z => z.HeatId).ToArray(),
                    heats = heats.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x)
                };

                return results;
            }
        }
        /// <summary>
        /// Collects the heats that vLadleLocation currently places at some location, then loads
        /// their vHeat rows.
        /// </summary>
        public Dictionary<int, HeatDTO> GetCurrentHeats()
        {
            // Using vLadleLocations get all heats currently in LiveLadles
            // or in other locations such as treater, etc.
            var ladleLocations = vLadleLocation.SelectMany(_db, "")
                .Where(vl => vl.HeatId != null);

            string currentHeats = string.Join(",", ladleLocations.Select(vl => vl.HeatId));
            // With no located heats the IN list would be empty, so an empty dictionary is returned
            // without running the query.
            if (string.IsNullOrWhiteSpace(currentHeats))
            {
                return new Dictionary<int, HeatDTO>();
            }
            else
            {
                var where = $"HeatId in ({currentHeats})";

                // At most 200 heats come back. Repeated ids in the IN list make no difference to
                // the query.
                var heats = vHeat.SelectMany(_db, where, "", 200);
                var results = heats.Select(z => new HeatDTO(z)).ToDictionary(x => x.HeatId, x => x);
                return results;
            }
        }
        /// <summary>
        /// Suggests up to ten unused six-digit numeric names lying between the lowest and highest
        /// names in use, followed by the four names right after the highest.
        /// </summary>
        public List<string> GetFutureHeats()
        {
            // Only names that SQL Server's isnumeric accepts and that are six characters long are
            // read, at most 1000 of them, highest first.
            var heats = Heat.SelectMany(_db, $"isnumeric(heatname)=1 and len(heatname)=6", "heatname desc", 1000);
            var results = new List<string>();

            // find the lowest and highest heat in the database
            var heatLow = heats.OrderBy(z => z.HeatName).FirstOrDefault();
            var heatHigh = heats.OrderByDescending(z => z.HeatName).FirstOrDefault();

            // When the lowest or highest name is accepted by isnumeric but rejected by
            // int.TryParse, for example one containing a decimal point, no names are suggested at
            // all.
            if (heatLow != null && heatHigh != null && int.TryParse(heatLow.HeatName, out int low) && int.TryParse(heatHigh.HeatName, out int high))
            {
                int names = 0;
                int index = 0;
                // Example: with names 100001, 100002 and 100005, the gaps 100003 and 100004 are
                // suggested, then 100006 to 100009. The scan never tests high itself, and it stops
                // once ten gaps have been found.
                for (index = low; index < high; index++)
                {
                    if (!heats.Any(z => z.HeatName == index.ToString()))
                    {
                        results.Add(index.ToString());
                        names++;
                    }
                    if (names >= 10)
                    {
                        break;
                    }
                }

                // Runs from high+1 up to high+4, so exactly four names follow the gaps.
                for (int index2 = high + 1; index2 < high + 5; index2++)
                {
                    results.Add(index2.ToString());
                }
            }
            return results;
        }

        /// <summary>
        /// Returns up to 100 heat events of one ladle within a time window, keyed by HeatEventId
        /// and in time order. Events are matched by comparing the root's name with LadleName.
        /// </summary>
        public Dictionary<int, HeatEvent> GetHeatEventsByRoot(DateTime? start, DateTime? end, int rootId)
        {
            // SpecifyKind relabels the given times as UTC without shifting them, unlike
            // GetLadleHeats, which converts with ToUniversalTime. The default window is the last
            // 365 days.
            var triggerStart = start.HasValue
                                ? DateTime.SpecifyKind(start.Value, DateTimeKind.Utc)
                                : DateTime.UtcNow.Subtract(TimeSpan.FromDays(365));
            var triggerEnd = end.HasValue
                                ? DateTime.SpecifyKind(end.Value, DateTimeKind.Utc)
                                : DateTime.UtcNow;
            // An unknown root gives an empty dictionary rather than a failure.
            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new Dictionary<int, HeatEvent>();
            }

            // The query takes the newest 100 events in descending order, and they are then
            // re-sorted ascending for the dictionary. With 150 matching events, the oldest 50 are
            // left out.
            var heatEvents = HeatEvent.SelectMany(_db, $"[Timestamp] between '{triggerStart.ToString("s")}' and '{triggerEnd.ToString("s")}' and LadleName = '{EscapeSql(root.RootName)}' ", "[Timestamp] DESC", 100);
            return heatEvents.OrderBy(z => z.Timestamp).ToDictionary(x => x.HeatEventId, x => x);
        }

        /// <summary>
        /// Unlike the root query, this takes the first 100 events of the heat in ascending order,
        /// so events after the hundredth are left out.
        /// </summary>
        public Dictionary<int, HeatEvent> GetHeatEvents(int heatId)
        {
            var heatEvents = HeatEvent.SelectMany(_db, $"HeatId = {heatId} ", "[Timestamp] ASC", 100);
            return heatEvents.OrderBy(z=>z.Timestamp).ToDictionary(x=>x.HeatEventId, x=>x);
        }
        /// <summary>
        /// Success is true even when no heat has this id; Result is then null.
        /// </summary>
        public ActionResponse GetHeatById(int heatId)
        {

            var heat = Heat.SelectOne(_db, heatId);
            return new ActionResponse()
            {
                Success = true,
                Result = heat
            };
        }
        
        /// <summary>
        /// Records or clears the EAF start of a heat. When the id matches no heat, the heat is
        /// found or created by heatName with source xml, which is how XMLHeatStart, passing id 0,
        /// reaches its heat.
        /// </summary>
        public ActionResponse UpdateEafStart(int heatId, string heatName, string eafName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                var createIt = CreateOrFirst(heatName, "xml");
                if (createIt.Success)
                {
                    heat = Heat.SelectOne(_db, (int)createIt.Result);
                }
            }


            // A null timestamp clears the start time and writes only an application log line, with
            // no heat event.
            if (timeStamp == null) 
            {
                heat.EAFStartTime = null;
                heat.Update();
                _log.LogInformation($" Heat {heat.HeatName} deleted start event by {source}");

                return new ActionResponse()
                {
                    Success = true
                };
            } 
            
            DateTime eventTime = timeStamp.Value;
            eventTime = timeStamp ?? DateTime.UtcNow;

            // EAFName is set together with the start time, so the heat records the furnace named
            // in its latest start call.
            heat.EAFName = eafName;
            heat.EAFStartTime = eventTime;
            heat.Update();

            // A heat without a ladle shows the text null as the ladle name in its event.
            var ladleName = heat.LadleId == null ? "null" : Root.SelectOne(_db, heat.LadleId.Value).RootName;
            // ToShortDateString formats the date with the server's current culture.
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.EAFStart, $" EAFStart of Heat {heat.HeatName} changed to {eventTime} by {source}", comments, eventTime.ToShortDateString(), ladleName, eafName);
            _log.LogInformation($" EAFStart of Heat {heat.HeatName} changed to {eventTime} by {source}");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Moves a heat in the schedule order, either to the end when nextHeatId is null or
        /// directly in front of nextHeatId. Heats that are already Casting, Closed or Cycling are
        /// refused.
        /// </summary>
        public ActionResponse UpdateSortOrder(int heatId, int? nextHeatId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            if (heat.HeatStateId == (int)Models.HeatStateEnum.Casting
                    || heat.HeatStateId == (int)Models.HeatStateEnum.Closed
                    || heat.HeatStateId == (int)Models.HeatStateEnum.Cycling)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Heat {heat.HeatName} can not be Updated because is in status {(HeatStateEnum)heat.HeatStateId }"
                };
            }
            if (nextHeatId == null)
            {
                heat.SortOrder = GetNextSortOrder();
            }
            else
            {
                var nextHeat = Heat.SelectOne(_db, nextHeatId.GetValueOrDefault());
                if (nextHeat == null)
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"nextHeatId {nextHeatId} does not exist"
                    };
                }

                // A next heat that has no place in the ordering is first given the last place, so
                // the shift below has a position to work from.
                if (nextHeat.SortOrder == null)
                {
                    nextHeat.SortOrder = GetNextSortOrder();
                    nextHeat.Update();
                }

                // Every heat from the next heat's position upward moves one place to make room.
                // Example: with A=3, B=4, C=5 and C moved before A, the UPDATE gives 4, 5 and 6,
                // then C takes the 3 still held in nextHeat's loaded copy, leaving C=3, A=4, B=5.
                _db.Execute($"UPDATE REF.Heat SET SortOrder = SortOrder + 1 where SortOrder >= {nextHeat.SortOrder}");
                heat.SortOrder = nextHeat.SortOrder;
            }
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" SortOrder of Heat {heat.HeatName} changed by {source} ");
            _log.LogInformation($" SortOrder of Heat {heat.HeatName} changed by {source}");

            return new ActionResponse
            {
                Success = true
            };
        }

        /// <summary>
        /// Reads the highest non-null SortOrder and adds one, so the returned slot follows every
        /// ordered heat. With no ordered heats it returns 1.
        /// </summary>
        private int GetNextSortOrder()
        {
            var lastHeat = Heat.SelectMany(_db, "SortOrder is not null", "SortOrder DESC", 1)
                .FirstOrDefault();
            var newSortOrder = (lastHeat?.SortOrder ?? 0) + 1;
            return newSortOrder;
        }

        /// <summary>
        /// Pre-assigns an active ladle to a heat whose vHeat state is still Future or Scheduled.
        /// Unlike UpdateLadleAssignment, it leaves source events, metrics and colliding heats
        /// untouched.
        /// </summary>
        public ActionResponse UpdateProgrammedLadle(int heatId, int? programmedLadleId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            // All roots are read and filtered in memory. A null programmedLadleId matches no root
            // and returns Not found.
            var roots = Root.SelectMany(_db);
            var programmedLadle = roots.Where(z => z.RootId == programmedLadleId && z.IsActive).FirstOrDefault();


            if (programmedLadle == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Ladle {programmedLadleId} Not found"
                };
            }

            var heatstate = vHeat.SelectMany(_db, $"HeatId = {heat.HeatId}")
                .FirstOrDefault();

            if (heatstate.HeatStateId != (int)Models.HeatStateEnum.Future && heatstate.HeatStateId != (int)Models.HeatStateEnum.Scheduled)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"HeatId {heatId} can not be Updated because is in status {(HeatStateEnum)heatstate.HeatStateId}"
                };

            }
            heat.LadleId = programmedLadleId;
            heat.Update();
            Helpers.LogRootEvent(_db, programmedLadle, RootEventTypeEnum.ScheduleHeat, $" Heat {heat.HeatName} Programmed Ladle {programmedLadle.RootName} changed by {source} ");
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" Heat {heat.HeatName} Programmed Ladle {programmedLadle.RootName}   changed by {source} ");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Sets the planned service location, or clears it when the id is null. A given id must
        /// name a location of type 2, and a cleared location is logged as none.
        /// </summary>
        public ActionResponse UpdateProgrammedServiceLocation(int heatId, int? programmedServiceLocationId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            Location location;
            var locationName = "none";
            if (programmedServiceLocationId != null)
            {
                location = Location.SelectOne(_db, programmedServiceLocationId.GetValueOrDefault());

                if (location == null || location.LocationTypeId.GetValueOrDefault() != 2)
                {
                    return new ActionResponse()
                    {
                        Success = false,
                        Result = $"LocationId {programmedServiceLocationId} not available"
                    };
                }
                locationName = location.LocationName;
            }
            heat.ServiceLocationId = programmedServiceLocationId;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" Schedule of Heat {heat.HeatName} ServiceLocation {locationName} changed by {source} ", "", "", null, locationName);
           
            return new ActionResponse()
            {
                Success = true
            };
        }
        /// <summary>
        /// Sets the caster code, where any name other than CAS1, null included, maps to code 2.
        /// Allowed only while the heat is Future, Scheduled or InLadle.
        /// </summary>
        public ActionResponse UpdateProgrammedCaster(int heatId, string programmedCasterName, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            if (heat.HeatStateId != (int)Models.HeatStateEnum.Future && heat.HeatStateId != (int)Models.HeatStateEnum.Scheduled
                                                        && heat.HeatStateId != (int)Models.HeatStateEnum.InLadle)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"HeatId {heatId} can not be Updated because is in status {(HeatStateEnum)heat.HeatStateId}"
                };
            }
            heat.CasterCode = programmedCasterName == "CAS1" ? 1 : 2;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Schedule, $" Schedule of Heat {heat.HeatName} to caster {programmedCasterName} changed by {source} ", "", heat.CasterCode.ToString());

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Assigns a heat to a ladle, or removes it from its ladle when rootId names no active
        /// root. The order matters: colliding heats are handled before the heat is saved on the new
        /// ladle, the heat is saved before UpdateSourceEventForLadle reloads it, and the old
        /// ladle's event is removed using the id captured at the start.
        /// </summary>
        public ActionResponse UpdateLadleAssignment(int heatId, int rootId, String source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat {heatId} Not found"
                };
            }
            var oldRootId = heat.LadleId;
            // Reassigning a heat to its current ladle is reported as a failure, so nothing is
            // recalculated for an assignment that changes nothing.
            if (heat.LadleId == rootId)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat {heatId} already assigned to Ladle {rootId} "
                };

            }
            
            var ladle = Root.SelectMany(_db, $"RootId = {rootId} and IsActive = 1")
                .FirstOrDefault();

            // An unknown or inactive id such as 0 clears the assignment instead of failing. The
            // old ladle's source event is then removed, and its task group instances move to the
            // ladle's previous event.
            if (ladle == null)
            {
                heat.LadleId = null;
                heat.Update();
                if (oldRootId.HasValue)
                {
                    RemoveSourceEventForLadle(oldRootId, heat.HeatId);
                }
                return new ActionResponse()
                {
                    Success = true,
                    Result = $"Heat {heat.HeatName} was removed from the ladle"
                };
            }

            // Check if there are any heat in the ladle and update its status
            UpdateCollidingHeatsStatus(rootId, heat, (HeatStateEnum)heat.HeatStateId);
            
            // The heat is saved before the source event update below, because that method reads
            // LadleId back from the database.
            heat.LadleId = ladle.RootId;
            heat.Update();
            
            // Putting a heat in a ladle ends its orphan state, so the location that held it as
            // TemporaryHeatId is cleared.
            var location = Location.SelectMany(_db, $"TemporaryHeatId = {heat.HeatId}")
                .FirstOrDefault();
            if (location != null)
            {
                location.TemporaryHeatId = null;
                location.Update();
            }
            
            if (oldRootId.HasValue)
            {
                RemoveSourceEventForLadle(oldRootId, heat.HeatId);
            }
            // The new ladle gets an event at the heat's close time. A heat that is not yet closed
            // gets no event, and the assignment still reports success.
            UpdateSourceEventForLadle(heat.HeatId);

            Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.AssignHeat, $" Heat {heat.HeatName} assigned to Ladle {ladle.RootName} by {source} ");
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.AssignedLadle, $" Heat {heat.HeatName} assigned to Ladle {ladle.RootName} by {source} ");
            _log.LogInformation($" Heat {heat.HeatName} assigned to Ladle {ladle.RootName} by {source} ");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Resolves clashes when a heat in state Casting, InLadle or Closed is put on a ladle that
        /// already carries another heat in one of those states; other states change nothing.
        /// heatState is the heat's state before the new assignment.
        /// </summary>
        private void UpdateCollidingHeatsStatus(int rootId, Heat heat, HeatStateEnum heatState)
        {
            if (heatState == HeatStateEnum.Casting || heatState == HeatStateEnum.InLadle || heatState == HeatStateEnum.Closed )
            {
                var where = $"HeatStateId in ({(int)Models.HeatStateEnum.InLadle} , {(int)Models.HeatStateEnum.Casting}, {(int)Models.HeatStateEnum.Closed}) " +
                                $" and LadleId={rootId} and HeatId<>{heat.HeatId}";
                var heats = Heat.SelectMany(_db, where);

                // If the incoming heat is itself Closed, it is the one finished, at its own close
                // time, and the heats already in the ladle are left alone. Example: Closed heat H
                // moved onto a ladle holding InLadle heat K gets FinishedTime set to its
                // LadleCloseTime, and K keeps the ladle.
                if (heats.Count > 0 && heatState == HeatStateEnum.Closed) 
                {
                    heat.FinishedTime = heat.LadleCloseTime;
                    heat.SortOrder = null;
                    heat.Update();
                    _log.LogInformation($"Heat {heat.HeatName} finished by ladle collision with heat {heats[0].HeatName}");
                    return;
                } 

                // Otherwise the incoming heat wins. A Closed heat in the ladle is finished now,
                // and a Ladle Turnaround task group instance is created for the ladle at its
                // current location and finish time. Any other colliding heat loses its ladle and
                // its source event on it.
                foreach (var collidingHeat in heats)
                {
                    if (collidingHeat.HeatStateId == (int)HeatStateEnum.Closed)
                    {
                        collidingHeat.FinishedTime = DateTime.UtcNow;
                        collidingHeat.SortOrder = null;
                        collidingHeat.Update();
                        // The DAL is resolved from the service provider for each closed colliding
                        // heat. GetRequiredService throws when TaskGroupInstanceDAL is not
                        // registered.
                        var tgiDal = _serviceProvider.GetRequiredService<TaskGroupInstanceDAL>();
                        var currentLadle = Root.SelectMany(_db, $"RootId = {collidingHeat.LadleId.Value}").First();
                        var tg = TaskGroup.SelectMany(_db, "TaskGroupName='Ladle Turnaround'").FirstOrDefault();
                        tgiDal.CreateOrFirstTGI(tg.TaskGroupId, collidingHeat.LadleId.Value, currentLadle.LocationId.Value, collidingHeat.FinishedTime.Value);

                        _log.LogInformation($"Heat {collidingHeat.HeatName} finished by ladle collision with heat {heat.HeatName}.");
                    }
                    else
                    {
                        collidingHeat.LadleId = null;
                        collidingHeat.Update();
                        // rootId is passed here because the colliding heat's LadleId was cleared
                        // just above.
                        RemoveSourceEventForLadle(rootId, collidingHeat.HeatId);
                        _log.LogInformation($"Heat {collidingHeat.HeatName} deassigned ladle by heat {heat.HeatName}");
                    }
                }
            }
        }

        /// <summary>
        /// Places a heat that has no ladle at an active location by writing the heat's id into that
        /// location's TemporaryHeatId. The first location already holding this heat is cleared
        /// beforehand.
        /// </summary>
        public ActionResponse UpdateOrphanHeatLocation(int heatId, int locationId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat {heatId} Not found"
                };
            }
            var location = Location.SelectMany(_db, $"LocationId = {locationId} and IsActive = 1")
                .FirstOrDefault();

            if (location == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"location {locationId} Not found"
                };
            }

            var oldLocation = Location.SelectMany(_db, $"TemporaryHeatId = {heat.HeatId}")
                .FirstOrDefault();
            if (oldLocation != null)
            {
                oldLocation.TemporaryHeatId = null;
                oldLocation.Update();
            }

            // Any temporary heat the target location held before is replaced without a log entry
            // of its own.
            location.TemporaryHeatId = heat.HeatId;
            location.Update();

            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Moved, $" Orphaned Heat {heat.HeatName} changed to {location.LocationName}  by {source} ", "", "", null, location.LocationName);
            _log.LogInformation($" Root {location.LocationName} received heat {heat.HeatName} with no ladle by {source} ");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Records or clears a heat's tap at a furnace. For heats still Future or Scheduled,
        /// tapping also decides where the heat goes, depending on the ladle standing at the furnace
        /// named eafName. With no ladle there the heat becomes an orphan at the location; an empty
        /// ladle takes the heat; a ladle holding another heat is bumped to the queue and the heat
        /// becomes an orphan there. Heats in later states only get the new tap time.
        /// </summary>
        public ActionResponse UpdateEafTap(int heatId, string eafName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);

            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            // Clearing the tap first clears the ladle close through UpdateLadleClose with a null
            // time, which also removes the heat's source event on its ladle.
            if (timeStamp == null)
            {
                UpdateLadleClose(heatId, heat.CasterName, null, "removed EAFTap event", source);
                heat.TapStartTime = null;
                heat.Update();
                _log.LogInformation($"Heat {heat.HeatName} EAFTap removed by {source}");

                return new ActionResponse()
                {
                    Success = true,
                    Result = $"Heat {heat.HeatName} EAFTap removed by {source}"
                }; ;
            }

            DateTime eventTime = (DateTime)timeStamp;

            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            if (heat.HeatStateId == (int)Models.HeatStateEnum.Future || heat.HeatStateId == (int)Models.HeatStateEnum.Scheduled)
            {
                // The furnace is found by its exact location name, and a missing one fails before
                // any change is made.
                var location = Location.SelectMany(_db, "LocationName = '" + EscapeSql(eafName) + "'")
                .FirstOrDefault();

                if (location == null)
                {
                    return new ActionResponse()
                    {
                        Success = false,
                        Result = $"Location {eafName} does not exist"
                    };
                }

                // The root standing at the furnace location, if there is one, decides which of the
                // three cases applies.
                var root = Root.SelectMany(_db, $"LocationId = {location.LocationId}")
                    .FirstOrDefault();

                if (root == null)
                {
                    // The orphan placement logs its own Moved event, and an Update event is added
                    // here.
                    UpdateOrphanHeatLocation(heat.HeatId, location.LocationId, source);
                    _log.LogInformation($"Orphan heat {heat.HeatName} created in {location.LocationName}");

                    Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $"Orphan heat {heat.HeatName} created in {location.LocationName}", comments, eventTime.ToShortDateString(), "Orphan Heat", location.LocationName);
                }
                else
                {
                    // A null result means the ladle standing at the furnace carries no heat, so
                    // the tapping heat goes into it.
                    var heatInLadle = Helpers.GetHeatInLadle(_db, root.RootId);

                    if (heatInLadle == null)
                    {
                        // oldLocation, the last tap location for this furnace, is where the ladle
                        // will stand. A different ladle already standing there must first move to
                        // a free queue location, and when there is none the call fails before any
                        // write.
                        var oldLocation = Helpers.GetLastTapLocation(_db, eafName);
                        var otherLadle = Root.SelectMany(_db, $"LocationId = {oldLocation.LocationId} and RootId <> {root.RootId}")
                                                .FirstOrDefault();
                        Location? newLocation = otherLadle == null ? null : Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);
                        if (otherLadle != null && newLocation == null)
                        {
                            return new ActionResponse()
                            {
                                Success = false,
                                Result = $"Tap location occupied by ladle {otherLadle.RootName} and no room in queue"
                            };
                        }
                        // Writes happen only after both checks, in this order: the heat gets the
                        // ladle, its temporary location is cleared, the other ladle moves to the
                        // queue, and then this ladle moves to the tap location.
                        heat.LadleId = root.RootId;
                        heat.Update();
                        
                        var tempLocation = Location.SelectMany(_db, $"TemporaryHeatId = {heat.HeatId}")
                            .FirstOrDefault();
                        if (tempLocation != null)
                        {
                            tempLocation.TemporaryHeatId = null;
                            tempLocation.Update();
                        }
                        if (otherLadle != null)
                        {
                            otherLadle.LocationId = newLocation!.LocationId;
                            otherLadle.Update();
                        }
                      
                        root.LocationId = oldLocation.LocationId;
                        root.Update();
                        _log.LogInformation($"Heat {heat.HeatName} assigned to Ladle {root.RootName} by tapping on {location.LocationName}. Ladle moved to Queue");

                        Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.AssignedLadle, $"Heat {heat.HeatName} assigned to Ladle {root.RootName} by tapping on {location.LocationName}", comments, eventTime.ToShortDateString(), root.RootName,  location.LocationName);
                        Helpers.LogRootEvent(_db, root, RootEventTypeEnum.AssignHeat, $"Heat {heat.HeatName} assigned to Ladle {root.RootName} by tapping on {location.LocationName}");
                    }
                    else
                    {
                        //Bump Ladle
                        var newLocation = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);
                        // The standing ladle, which carries another heat, moves to a free queue
                        // location. With no room in the queue the call fails and nothing has been
                        // changed.
                        if (newLocation != null)
                        {
                            
                            root.LocationId = newLocation.LocationId;
                            root.Update(_db);
                            _log.LogInformation($"Ladle {root.RootName} was moved to {newLocation.LocationName} by tapping on {location.LocationName}");
                            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Bump, $"Ladle {root.RootName} was moved to {newLocation.LocationName} by tapping on {location.LocationName}");
                        }
                        else
                        {
                            return new ActionResponse()
                            {
                                Success = false,
                                Result = $"Location occupied by ladle {root.RootName} with heat {heatInLadle.HeatName} and no room in queue"

                            };
                        }
                        // With that ladle moved away, the tapping heat waits at the furnace
                        // location as an orphan.
                        location.TemporaryHeatId = heat.HeatId;
                        location.Update();
                        _log.LogInformation($"Orphan heat {heat.HeatName} created in {location.LocationName}");

                        Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $"Orphan heat {heat.HeatName} created in {location.LocationName}", comments, eventTime.ToShortDateString(), "Orphan Heat",  location.LocationName);
                    }
                }
            }


               
            // Every path that has not failed, whatever the heat's state, ends by storing the
            // furnace name and tap time.
            heat.EAFName = eafName;
            heat.TapStartTime = eventTime;
            heat.Update();

            // Dress cache and ladle metrics are refreshed from the close time only for heats that
            // are already closed.
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateDressCache(_db, heat.LadleId, heat.LadleCloseTime);
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.EAFStart, $"EAF Tap updated on {eafName} to {eventTime} by {source}", comments, eventTime.ToShortDateString());
            _log.LogInformation($"Heat {heat.HeatName} EAF Tap updated on {eafName} to {eventTime} by {source}");

            return new ActionResponse()
            {
                Success = true,
                Result = $"EAF tap updated"
            }; ;
        }

        /// <summary>
        /// Checks that exactly one heat has this id and that tundishId names an active root of
        /// tundish type. It then saves the heat, refreshes its ladle's metrics and dress cache from
        /// the close time, and logs an AssignHeat root event on the tundish.
        /// </summary>
        public ActionResponse UpdateTundishAssignment(int heatId, int tundishId, string source)
        {
            var heat = Heat.SelectMany(_db, $"HeatId={heatId}").ToList();
            var roots = Root.SelectMany(_db).ToList();

            if (heat.Count != 1)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Heat {heatId} Not found"
                };                
            }

            var heatToUpdate = heat[0];
            int? ladleIdToClose = heatToUpdate.LadleId;
            var tundish = roots.Where(z => z.RootId == tundishId
            && z.IsActive == true && z.RootTypeId == (int)Models.RootTypeEnum.Tundish
            ).FirstOrDefault();

            if (tundish == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Root {tundishId} Not found"
                };
            }

            heatToUpdate.Update();
            if (ladleIdToClose != null)
            {
                Helpers.UpdateLadleMetrics(_db, ladleIdToClose, heatToUpdate.LadleCloseTime);
            }

            Helpers.UpdateLadleMetrics(_db, heatToUpdate.LadleId, heatToUpdate.LadleCloseTime);
            Helpers.UpdateDressCache(_db, heatToUpdate.LadleId, heatToUpdate.LadleCloseTime);

            Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.AssignHeat, $" Heat {heatToUpdate.HeatName} assigned to Ladle {tundish.RootName} by {source} ");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Records or clears the time a heat's ladle opened at a caster. Recording also sets the
        /// caster code, 1 for CAS1 and 2 for anything else, and removes the heat from the schedule
        /// order.
        /// </summary>
        public ActionResponse UpdateLadleOpen(int heatId, string casterName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            // Clearing writes only an application log line, with no heat or root event and no
            // metric refresh.
            if (timeStamp == null)
            {
                heat.LadleOpenTime = null;
                heat.Update();

                _log.LogInformation($" Heat {heat.HeatName} deleted open event by {source}");

                return new ActionResponse()
                {
                    Success = true
                };
            }

            DateTime eventTime = (DateTime)timeStamp;

            heat.CasterCode = casterName == "CAS1" ? 1 : 2;
            heat.LadleOpenTime = eventTime;
            heat.SortOrder = null;
            heat.Update();
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            // The difference between tap start and ladle open is stored in the event's extra text.
            int difference =  Helpers.DifferenceInSeconds(heat.TapStartTime, heat.LadleOpenTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LadleOpen, $" Heat {heat.HeatName} open in  {casterName} by {source}", comments, $"Hold Minutes:{difference}");
            _log.LogInformation($" Heat {heat.HeatName} open in  {casterName} by {source}");

            // GetValueOrDefault turns a missing ladle into id 0, and the root event is logged only
            // when SelectOne returns a root.
            var root = Root.SelectOne(_db, heat.LadleId.GetValueOrDefault());
            if (root != null)
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.LadleOpen, $" Heat {heat.HeatName} open in  {casterName} by {source}", comments);

            }

                return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Records or clears the time a heat's ladle closed and keeps the heat's SourceEvent on its
        /// ladle in step. A heat that has no ladle when it closes is finished automatically.
        /// </summary>
        public ActionResponse UpdateLadleClose(int heatId, string casterName, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            if (timeStamp == null) 
            {
                // The ladle's event for this heat is removed, and its task group instances moved
                // to the previous event, before the close time is wiped.
                if (heat.LadleId != null)
                {
                    RemoveSourceEventForLadle(heat.LadleId, heat.HeatId);
                }
                heat.LadleCloseTime = null;
                heat.Update();

                UpdateSourceEventForLadle(heat.HeatId);

                _log.LogInformation($" Heat {heat.HeatName} deleted close event by {source}");

                return new ActionResponse()
                { 
                    Success = true
                };
            }

            DateTime eventTime = (DateTime)timeStamp;

            heat.CasterCode = casterName == "CAS1" ? 1 : 2;
            heat.LadleCloseTime = eventTime;
            heat.SortOrder = null;
            // The heat must be saved before UpdateSourceEventForLadle, which reloads it and
            // creates or moves the event at the stored LadleCloseTime.
            heat.Update();
            UpdateSourceEventForLadle(heat.HeatId);

            // The difference between ladle open and close is stored with the close event.
            int difference =  Helpers.DifferenceInSeconds(heat.LadleOpenTime, heat.LadleCloseTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LadleClose, $" Heat {heat.HeatName} close in  {casterName} by {source}", comments, $"Cast Minutes:{difference}");
            _log.LogInformation($" Heat {heat.HeatName} close in  {casterName} by {source}");

            var root = Root.SelectOne(_db, heat.LadleId.GetValueOrDefault());
            if (root != null)
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.LadleOpen, $" Heat {heat.HeatName} close in  {casterName} by {source}",  comments);

            }

            // A heat closed without a ladle is finished immediately at the close time, with source
            // auto.
            if (heat.LadleId == null)
            {
                UpdateFinishedTime(heatId, timeStamp, "Finished because there was no ladle assigned at close", "auto");
            }

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Sets or clears the finish time. Clearing reopens the heat and is refused while another
        /// heat occupies the same ladle; setting also removes the heat from the schedule order.
        /// </summary>
        public ActionResponse UpdateFinishedTime(int heatId, DateTime? timeStamp, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            if (timeStamp == null)
            {
                if (heat.LadleId != null) 
                { 
                    var heatInLadle = Helpers.GetHeatInLadle(_db, heat.LadleId.GetValueOrDefault());
                    // Clearing goes ahead when the ladle holds no heat or holds this very heat.
                    if (heatInLadle != null && heatInLadle.HeatId != heat.HeatId)
                    {
                        return new ActionResponse()
                        {
                            Success = false,
                            Result = $"Heat {heatInLadle.HeatName} is currently using the same ladle"
                        };
                    }
                }
                // timeStamp is null on this path, so this clears FinishedTime, and no heat event
                // is logged.
                heat.FinishedTime = timeStamp;
                heat.Update();
                _log.LogInformation($"Heat {heat.HeatName} removed Finished Event by {source}");

                return new ActionResponse()
                {
                    Success = true
                };
            }
            heat.FinishedTime = timeStamp;
            heat.SortOrder = null;
            heat.Update();

            // The difference between ladle close and finish goes into the finish event.
            int difference =  Helpers.DifferenceInSeconds(heat.LadleCloseTime, heat.FinishedTime);
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Finished, $" Heat {heat.HeatName} Finished by {source}", comments, $" {difference} Minutes After Ladle Close ");
            _log.LogInformation($" Heat {heat.HeatName} finished by {source}");
            
            var root = Root.SelectOne(_db, heat.LadleId.GetValueOrDefault());
            if (root != null)
            {
                // Finishing is logged on the ladle with the Dump root event type.
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Dump, $" Heat {heat.HeatName} finished by {source}", comments);

            }

            return new ActionResponse()
            {
                Success = true
            };
        }


        /// <summary>
        /// Sets the stir performance, or clears it when the id is null. A given id must exist, and
        /// a cleared value is logged as none.
        /// </summary>
        public ActionResponse UpdateStirPerformance(int heatId, int? stirPerformanceId, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            StirPerformance stirPerformance;
            
            var stirPerformanceName = "none";
            if (stirPerformanceId.HasValue)
            {
                stirPerformance = StirPerformance.SelectOne(_db, stirPerformanceId.Value);
                if (stirPerformance == null) 
                { 
                    return new ActionResponse()
                    {
                        Success = false,
                        Result = $"StirPerformanceId {stirPerformanceId} not available"
                    };
                }
                stirPerformanceName = stirPerformance.StirPerformanceName;
            }

            heat.StirPerformanceId = stirPerformanceId;
            heat.Update();

            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.StirPerformance, $" Schedule of Heat {heat.HeatName} StirPerformance {stirPerformanceName} changed by {source} ", comments, $"{stirPerformanceName}");

            // The heat is read again after saving so that the log line shows the stored
            // StirPerformanceId.
            var finalResult = Heat.SelectOne(_db, heatId);
            _log.LogInformation($"StirPerformance of {finalResult.HeatName} updated." +
                                    $" New: {stirPerformanceName} ({finalResult.StirPerformanceId})");
            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Sets the ladle open type, or clears it when the id is null. A given id must exist, and a
        /// cleared value is logged as none.
        /// </summary>
        public ActionResponse UpdateLadleOpenType(int heatId, int? ladleOpenTypeId, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            var heatViewState = vHeat.SelectMany(_db, $"HeatId = {heat.HeatId}")
                .FirstOrDefault();

            LadleOpenType ladleOpenType;
            var ladleOpenTypeName = "none";
            if (ladleOpenTypeId != null)
            { 
                ladleOpenType = LadleOpenType.SelectOne(_db, ladleOpenTypeId.GetValueOrDefault());
                if (ladleOpenType == null)
                {
                    return new ActionResponse()
                    {
                        Success = false,
                        Result = $"ladleOpenTypeId {ladleOpenTypeId} not available"
                    };
                }
                ladleOpenTypeName = ladleOpenType.LadleOpenTypeName;
            }
            heat.LadleOpenTypeId = ladleOpenTypeId;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.LadleOpenType, $"  Heat {heat.HeatName} LadleOpenType {ladleOpenTypeName} changed by {source} ", comments, $"{ladleOpenTypeName}");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Stores both stir values as given and refreshes ladle metrics when the heat is closed. An
        /// event is logged only for each value above zero, so passing 0 stores 0 without an event.
        /// </summary>
        public ActionResponse UpdateStirMinutes(int heatId, decimal stirMinutes1, decimal stirMinutes2, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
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

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Stores the lance minutes and refreshes ladle metrics when the heat is closed; an event
        /// is logged only for values above zero.
        /// </summary>
        public ActionResponse UpdateLanceMinutes(int heatId, decimal lanceMinutes, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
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
            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// A used lance is stored as 0.1 lance minutes, which is above zero and therefore logged.
        /// Not used stores 0 and logs nothing.
        /// </summary>
        public ActionResponse UpdateLanceUsed(int heatId, bool value, string comments, string source) 
        {
            if (value == true)
            {
                return UpdateLanceMinutes(heatId, (decimal).1, comments, source);
            }
            else
            {
                return UpdateLanceMinutes(heatId, 0, comments, source);
            }
        }

        /// <summary>
        /// Unlike stir and lance minutes, arc minutes are logged for every value, zero included.
        /// </summary>
        public ActionResponse UpdateArcMinutes(int heatId, decimal arcMinutes, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            heat.ArcMinutes = arcMinutes;
            heat.Update();
            if (heat.LadleCloseTime != null)
            {
                Helpers.UpdateLadleMetrics(_db, heat.LadleId, heat.LadleCloseTime);
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $" Heat {heat.HeatName} Arc Minutes {arcMinutes}  by {source}", comments, $"{arcMinutes}");
            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Stores and logs the tap temperature; ladle metrics are not refreshed.
        /// </summary>
        public ActionResponse UpdateTapTemperature(int heatId, decimal tapTemperature, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            heat.TapTemperature = tapTemperature;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $" Heat {heat.HeatName} Tap Temperature {tapTemperature}  by {source}", comments, $"{tapTemperature}");
         
            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Can pass in a null for list of workers and it will clear the list.
        /// </summary>
        public ActionResponse UpsertWorkers(int heatId, string heatWorkersCSV, string comments, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }

            var workers = Models.Worker.SelectMany(_db);

            List<int> heatWorkerIds = new List<int>();
            // Example: for "3,x,7" with workers 3 and 7 known, both links are inserted or updated,
            // x is ignored, and every other link of the heat is then deleted. Null or empty input
            // parses no ids, so every link is deleted.
            foreach (var wkpIdString in (heatWorkersCSV ?? "").Split(','))
            {
                var workerId = 0;
                if (int.TryParse(wkpIdString, out workerId))
                { 
                    var worker = workers.Where(z => z.WorkerId == workerId).ToList();
                    // An id counts only when exactly one worker has it; unknown ids are skipped
                    // instead of failing the call.
                    if (worker.Count == 1)
                    {
                        var heatWorker = new HeatWorker(_db);
                        heatWorker.HeatId = heat.HeatId;
                        heatWorker.WorkerId = workerId;
                        heatWorker.InsertOrUpdate();
                        heatWorkerIds.Add(workerId);
                    }
                }
            }
            // Links are read after the inserts, so only links whose worker was not in the accepted
            // list are deleted.
            var heatWorkers = HeatWorker.SelectMany(_db, $"HeatId={heat.HeatId}");
            foreach (var heatWorker in heatWorkers)
            {
                if (!heatWorkerIds.Contains(heatWorker.WorkerId))
                {
                    heatWorker.Delete();
                }
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Update, $" Heat {heat.HeatName} updated OperatorList  by {source} ", comments);
            
            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Routes the change to one of five timestamp updaters by exact label. The EAF name and
        /// caster name come from the stored heat, and an unknown label fails.
        /// </summary>
        public ActionResponse UpdateHeatDateTimes(int heatId, string heatDateTimeEnum, DateTime? value, string source)
        {
            Heat heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatId {heatId} does not exist"
                };
            }
            switch (heatDateTimeEnum)                                                       
            {
                case "Start Time":
                    return (UpdateEafStart(heatId, heat.HeatName, heat.EAFName, value, "from UpdateHeatDateTimes", source));
                case "Tap Time":
                    return (UpdateEafTap(heatId, heat.EAFName, value, "from UpdateHeatDateTimes", source));
                case "Ladle Open Time":
                    return (UpdateLadleOpen(heatId, heat.CasterName, value, "from UpdateHeatDateTimes", source));
                case "Ladle Close Time":
                    return (UpdateLadleClose(heatId, heat.CasterName, value, "from UpdateHeatDateTimes", source));
                case "Finish Time":
                    return (UpdateFinishedTime(heatId, value, "from UpdateHeatDateTimes", source));
                default:
                    return (new ActionResponse()
                    {
                        Success = false,
                        Result = "Datetime to change not found"
                    });
            }
        }

        /// <summary>
        /// Sets HeatInSequence to 1 for first in sequence and to null otherwise. A non-blank
        /// casterInComments also sets the caster code, 1 for CAS1 and 2 for anything else. The heat
        /// must exist.
        /// </summary>
        public ActionResponse UpdateFirstInSequence(int heatId, bool firstInSequence
            , string casterInComments = "", string source = "api")
        {
            var heat = Heat.SelectOne(_db, heatId);
            heat.HeatInSequence = firstInSequence
                ? 1
                : null;

            if (!string.IsNullOrWhiteSpace(casterInComments))
            {
                heat.CasterCode = (casterInComments == "CAS1") ? 1 : 2;
            }

            heat.Update();
            // This is a message template with named placeholders; the values are passed as
            // arguments rather than interpolated into the text.
            _log.LogInformation("Set Heat {HeatName} First in Sequence: {FirstInSequence}. {casterInComments}. Source: {source}",
                heat.HeatName, firstInSequence, casterInComments, source);

            return (new ActionResponse()
            {
                Success = true,
                Result = "Heat updated successfuly"            
            }); 
        }

        //xml:
        public ActionResponse XMLHeatStart(string heatName, string eafName, DateTime eafStartTime)
        {

            // Heat id 0 makes UpdateEafStart look the heat up by name or create it, provided no
            // heat has id 0.
            return (UpdateEafStart(0, heatName, eafName, eafStartTime, "", "xml"));
        }

        public ActionResponse XMLUpdateEafTap(string heatName, string eafName, DateTime timeStamp, string comments, string source)
        {
            // The heat is created if missing and then read back by name, so a failed creation is
            // caught by the null check below.
            CreateOrFirst(heatName, "xml");

            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} could not be created",
                };
            }

            // The furnace location is checked here, before UpdateEafTap, which itself only looks
            // locations up for Future and Scheduled heats.
            var eaf = Location.SelectMany(_db, "LocationName = '" + EscapeSql(eafName) + "'")
                .FirstOrDefault();

            if (eaf == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Location {eafName} does not exist"
                };
            }


            return (UpdateEafTap(heatInDb.HeatId, eafName, timeStamp, comments, source));
        }

        public ActionResponse XMLUpdateLadleOpen(string heatName, string locationName, DateTime timeStamp, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }

            // The caster name comes from the location name, and UpdateLadleOpen then turns CAS1
            // into code 1.
            var casterName = DetermineCasterName(locationName);
            return UpdateLadleOpen(heatInDb.HeatId, casterName, timeStamp, comments, source);

        }

        public ActionResponse XMLUpdateLadleClose(string heatName, string locationName, DateTime timeStamp, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }

            var casterName = DetermineCasterName(locationName);

            return UpdateLadleClose(heatInDb.HeatId, casterName, timeStamp, comments, source);
        }

        public ActionResponse XMLUpdateStirPerformance(string heatName, string stirPerformanceName, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            var stirPerformance = StirPerformance.SelectMany(_db, $"StirPerformanceName='{EscapeSql(stirPerformanceName)}'")
                .FirstOrDefault();
            if (stirPerformance == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"StirPerformanceName {stirPerformanceName} does not exist",
                };
            }
            // The name is resolved to an id here, and UpdateStirPerformance then looks that id up
            // again.
            return UpdateStirPerformance(heatInDb.HeatId, stirPerformance.StirPerformanceId, comments, source);
        }

        public ActionResponse XMLUpdateSandingOperator(string heatName, string value, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }

            var worker = Models.Worker.SelectMany(_db, $"WorkerName='{EscapeSql(value)}'")
                .FirstOrDefault();
            if (worker == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Worker {value} does not exist",
                };
            }

            // The heat's worker list is replaced by this single worker, because UpsertWorkers
            // deletes every link not named in its list.
            return (UpsertWorkers(heatInDb.HeatId, worker.WorkerId.ToString(), comments, source));
        }

        public ActionResponse XMLUpdateLadleOpenType(string heatName, string ladleOpenTypeName, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }

            var ladleOpenType = LadleOpenType.SelectMany(_db, $"LadleOpenTypeName='{EscapeSql(ladleOpenTypeName)}'")
                .FirstOrDefault();
            if (ladleOpenType == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"LadleOpenType {ladleOpenTypeName} does not exist",
                };
            }

            // Comments are passed as null.
            return (UpdateLadleOpenType(heatInDb.HeatId, ladleOpenType.LadleOpenTypeId, null, source));
        }
        public ActionResponse XMLUpdatePositionInSequence(string heatName, bool firstInSequence, string casterInComments)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }

            // The source is fixed to xml here.
            return UpdateFirstInSequence(heatInDb.HeatId, firstInSequence, casterInComments, "xml");
        }
        public ActionResponse XMLUpdateLanceUsed(string heatName, string value, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }

            // Only the exact lowercase text true counts as used; values such as True or 1 count as
            // not used and store 0.
            return (UpdateLanceUsed(heatInDb.HeatId, (value == "true"), comments, source));
        }
        public ActionResponse XMLUpdateLanceMinutes(string heatName, string value, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            // A value that does not parse fails the call without changing the heat.
            // Decimal.TryParse uses the current culture, so the decimal separator accepted depends
            // on the server's settings.
            if (Decimal.TryParse(value, out var lanceMinutes))
            {
                return UpdateLanceMinutes(heatInDb.HeatId, lanceMinutes, comments, source);
            }
            else
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"value {value} is not a valid number",
                };
            }
        }

        public ActionResponse XMLUpdateArcMinutes(string heatName, string value, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            if (Decimal.TryParse(value, out var arcMinutes))
            {
                return UpdateArcMinutes(heatInDb.HeatId, arcMinutes, comments, source);
            }
            else
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"value {value} is not a valid number",
                };
            }
        }

        public ActionResponse XMLUpdateTapTemperature(string heatName, string value, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            if (Decimal.TryParse(value, out var tapTemperature))
            {
                return UpdateTapTemperature(heatInDb.HeatId, tapTemperature, comments, source);
            }
            else
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"value {value} is not a valid number",
                };
            }
        }

        public ActionResponse XMLUpdateStirMinutes(string heatName, string stirMinutes1, string stirMinutes2, string comments, string source)
        {
            var heatInDb = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'")
                .FirstOrDefault();
            if (heatInDb == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            // Each value falls back to 0 when it does not parse, because TryParse sets its out
            // value to 0 on failure, and the heat is updated anyway. Example: 12.5 and abc store
            // 12.5 and 0, and only the first gets an event.
            var stirMinutessOne = (decimal)0;
            var stirMinutessOneValue = Decimal.TryParse(stirMinutes1, out stirMinutessOne);

            var stirMinutessTwo = (decimal)0;
            var stirMinutessTwoValue = Decimal.TryParse(stirMinutes2, out stirMinutessTwo);

            return UpdateStirMinutes(heatInDb.HeatId, stirMinutessOne, stirMinutessTwo, comments, source);

        }

        public ActionResponse XMLReladle(string heatName, string ladleName, string oldHeatName, string oldLadleName, DateTime timestamp, string comments, string source) 
        { 
            // All four lookups run before any check. Ladles are matched by name only among roots
            // of ladle type.
            var heat = Heat.SelectMany(_db, $"HeatName = '{EscapeSql(heatName)}'")
                .FirstOrDefault();

            var ladle = Root.SelectMany(_db, $"RootName = '{EscapeSql(ladleName)}' and RootTypeId = {(int)RootTypeEnum.Ladle}")
                .FirstOrDefault();

            var oldHeat = Heat.SelectMany(_db, $"HeatName = '{EscapeSql(oldHeatName)}'")
                .FirstOrDefault();

            var oldLadle = Root.SelectMany(_db, $"RootName = '{EscapeSql(oldLadleName)}' and RootTypeId = {(int)RootTypeEnum.Ladle}")
                .FirstOrDefault();

            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $" Heat {heatName} was not found",
                };
            }
            if (ladle == null)
            {

                return new ActionResponse()
                {
                    Success = false,
                    Result = $"Ladle {ladleName} was not found",
                };
            }
            if (oldHeat == null)
            {

                return new ActionResponse()
                {
                    Success = false,
                    Result = $" OldHeat {oldHeatName} was not found",
                };
            }
            
            // The old ladle is optional. A name that matches no ladle skips this check, while a
            // ladle that is found must be the old heat's current ladle.
            if (oldLadle != null && oldLadle.RootId != oldHeat.LadleId) 
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $" Old Ladle {oldLadleName} was not assigned to {oldHeatName}",
                };
            }

            return (Reladle(heat.HeatId, ladle.RootId, oldHeat.HeatId, timestamp, comments, source));
        }

        /// <summary>
        /// Compares the ladle a report names for a heat with the ladle the heat is actually
        /// assigned to. On a mismatch the assigned ladle is flagged NeedsAttention with an
        /// explanatory comment. Any lookup that finds nothing ends the check quietly.
        /// </summary>
        public void XMLCheckBadReportedLadle(string heatName, string ladleName, string source)
        {
            var heat = Heat.SelectMany(_db, $"HeatName='{EscapeSql(heatName)}'").FirstOrDefault();
            if (heat == null) return;

            var ladleInXML = Root.SelectMany(_db, $"RootName='{EscapeSql(ladleName)}' and RootTypeId={(int)RootTypeEnum.Ladle}").FirstOrDefault();
            if (ladleInXML == null) return;

            var ladleHasHeat = Root.SelectMany(_db, $"RootId='{heat.LadleId}'").FirstOrDefault();
            if (ladleHasHeat == null) return;
            
            if (ladleInXML.RootId  != ladleHasHeat.RootId)
            {
                ladleHasHeat.NeedsAttention = true;
                ladleHasHeat.AttentionComments = $"Ladle {ladleInXML.RootName} was assigned to this very heat {heat.HeatName} by {source} ";
                ladleHasHeat.Update();
                _log.LogInformation(ladleHasHeat.AttentionComments);
            }
        }   

        /// <summary>
        /// Sets DrainHeat and logs eventValue. The xml parameter only appears as the source in the
        /// event text.
        /// </summary>
        public ActionResponse XmlUpdateDrainHeat(string heatName, string eventValue, string eventComment, string xml)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'")
                .FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            heat.DrainHeat = true;
            heat.Update();
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.DrainHeat, $" Heat {heat.HeatName} DrainHeat {eventValue}  by {xml}", eventComment, $"{eventValue}");
                        
            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Sets DrainLadle and logs eventValue. The xml parameter only appears as the source in the
        /// event text.
        /// </summary>
        public ActionResponse XmlUpdateDrainLadle(string heatName, string eventValue, string eventComment, string xml) 
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'")
                .FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            heat.DrainLadle = true;
            heat.Update();

            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.DrainLadle, $" Heat {heat.HeatName} DrainLadle {eventValue}  by {xml}", eventComment, $"{eventValue}");

            return new ActionResponse()
            {
                Success = true
            };
        }

        /// <summary>
        /// Stores an event that has no type of its own, using eventName as the whole text and value
        /// as the extra field.
        /// </summary>
        public ActionResponse XMLLogUnknownEvent(string eventName, string heatName, string value, string comments, string source)
        {
            var heat = Heat.SelectMany(_db, "HeatName='" + EscapeSql(heatName) + "'")
                .FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"HeatName {heatName} does not exist",
                };
            }
            Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Unknown, $"{eventName}", comments, value);

            return new ActionResponse()
            {
                Success = true,
                Result = $"Event {eventName} logged into heat {heatName} from {source}"
            }; ;
        }

        /// <summary>
        /// CasterInboard maps to CAS1, and every other location name, null included, maps to CAS2.
        /// UpdateLadleOpen and UpdateLadleClose then turn CAS1 into code 1 and anything else into
        /// 2.
        /// </summary>
        private string DetermineCasterName(string locationName)
        {
            return (locationName == "CasterInboard") ? "CAS1" : "CAS2";
        }
    }
}
