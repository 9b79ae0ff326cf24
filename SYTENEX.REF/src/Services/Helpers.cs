/*
 * Static helpers for refractory tracking on top of CommonLibrary.Database. They find free
 * locations with SQL where-clauses that leave out any location already held by a Root. They write
 * audit rows for roots, parts and heats and copy each one to the logger, and they call stored
 * procedures that refresh metric and dress caches. Init must run first, because the shared logger
 * it sets is used by every event writer and stored-procedure wrapper. UpdateSourceEventForTundish
 * ties these together: it finds or creates a sequence's SourceEvent, then refreshes the tundish
 * metrics and the dress cache with that event's timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using WELSAVAN.Core.API;
using CommonLibrary.Database;
using System.Xml.Serialization;
using MES.Framework.API.Helpers.TypeExtensions;
using WELSAVAN.Core.API.Models;
using Newtonsoft.Json;
using SYTENEX.REF.Models;
using MES.Framework.API;
using Microsoft.Extensions.Logging;

namespace SYTENEX.REF.Services
{
    public static class Helpers
    {
        /// <summary>
        /// Shared by all methods in the class and null until Init assigns it.
        /// </summary>
        static private ILogger<Startup> _log;

        /// <summary>
        /// Subquery of every location currently assigned to a root, used as a NOT IN list by each
        /// availability query. The "is not null" filter matters: under SQL rules, one NULL in a NOT
        /// IN list makes the test unknown for every row, so no location would ever come back.
        /// </summary>
        const string OccupiedLocations = "select r.LocationId from REF.Root r where r.LocationId is not null";

        public static void Init(ILogger<Startup> log)
        {
            _log = log;
        }

        /// <summary>
        /// Active, unoccupied queue location for the given root type, or null when none is free. No
        /// order argument is passed, so which of several free rows is picked rests on SelectMany's
        /// default ordering.
        /// </summary>
        public static Location GetAvailableLocationInQueue(CommonLibrary.Database.Database db, RootTypeEnum rootType)
        {
            string whereParameters = $"LocationTypeId = {(int)LocationTypeEnum.Queue} " +
                                     $" and IsActive = 1 " +

                                     $" and LocationId not in ({OccupiedLocations}) " +
                                     $" and RootTypeId={(int)rootType}";

            return Location.SelectMany(db, whereParameters).FirstOrDefault();
        }

        public static Location GetAvailableLocationForTundish(CommonLibrary.Database.Database db)
        {
            string whereParameters = $"LocationTypeId IN ({(int)LocationTypeEnum.BuildStand}, {(int)LocationTypeEnum.Queue}) " +
                                     $" and IsActive = 1 " +

                                     $" and LocationId not in ({OccupiedLocations}) " +
                                     $" and RootTypeId={(int)RootTypeEnum.Tundish}";

            // The BuildStand and Queue types are ranked by LocationTypeId descending, so the type
            // with the higher id is used first, then the lowest LocationId within it.
            return Location.SelectMany(db, whereParameters, "LocationTypeId DESC, LocationId ASC").FirstOrDefault();
        }

        public static Location GetAvailableTundishLocationInOOS(CommonLibrary.Database.Database db)
        {
            string whereParameters = $"LocationTypeId = {(int)LocationTypeEnum.OutOfService} " +
                                     $" and IsActive = 1 " +
                                     $" and LocationId not in ({OccupiedLocations}) " +
                                     $" and RootTypeId={(int)RootTypeEnum.Tundish}";

            // Lowest free, active out-of-service tundish location, or null.
            return Location.SelectMany(db, whereParameters, "LocationId").FirstOrDefault();
        }

        public static Location GetAvailableTundishLocationInReturnedQueue(CommonLibrary.Database.Database db)
        {
            string whereParameters = $"LocationTypeId = {(int)LocationTypeEnum.TundishReturnedQueue} " +
                                     $" and IsActive = 1 " +
                                     $" and LocationId not in ({OccupiedLocations}) " +
                                     $" and RootTypeId={(int)RootTypeEnum.Tundish}";

            // Lowest free, active returned-queue tundish location, or null.
            return Location.SelectMany(db, whereParameters, "LocationId").FirstOrDefault();
        }

        /// <summary>
        /// Checks one given location rather than searching. It must be an active, unoccupied
        /// tundish location whose name starts with "Build Stand" or "Floor Stand", so a stand is
        /// recognised by its LocationName, not its LocationTypeId.
        /// </summary>
        public static bool IsAvailableBuildStand(CommonLibrary.Database.Database db, int locationId)
        {
            string whereParameters = $"LocationId = {locationId} " +
                 $" and RootTypeId = {(int)RootTypeEnum.Tundish} " +
                 $" and IsActive = 1 " +
                 $" and (LocationName LIKE 'Build Stand%' or LocationName LIKE 'Floor Stand%') " +
                 $" and LocationId not in ({OccupiedLocations})";

            return Location.SelectMany(db, whereParameters).Any();
        }

        public static void LogRootEvent(Database db, Root root, RootEventTypeEnum eventType, String description, String comments = "")
        {
            // A null comment is stored as an empty string, both in the row and in the log line.
            if (comments == null)
                comments = "";

            RootEvent rootEvent = new RootEvent(db);
            rootEvent.RootId = root.RootId;
            // The event's LocationId is set only when the root has one, so an event for an
            // unplaced root leaves the column at its default.
            if (root.LocationId != null)
                rootEvent.LocationId = root.LocationId;
            rootEvent.RootEventTypeId = (int)eventType;
            rootEvent.Description = description;
            rootEvent.Comments = comments;
            rootEvent.InsertOrUpdate();

            _log.LogInformation("RootEvent | {RootName} | {EventType} | {Description} | {Comments}",
                                root.RootName,
                                eventType,
                                description,
                                comments);
        }

        /// <summary>
        /// Add audit event to RootEvent if there is changes in a certain Root comment column
        /// such as PourNumberState, Partial & TempCondition
        /// returns value will replace the current value of the column
        /// </summary>
        /// <param name="db"></param>
        /// <param name="root"></param>
        /// <param name="current">current value in the column</param>
        /// <param name="sent">value in the request, could be empty string/null/anything</param>
        /// <param name="label">Comment name such as "PourNumberState"</param>
        /// <param name="source">source of the change, mostly OperatorId + UserName, or Automation Service</param>
        /// <returns></returns>
        public static string ChangeRootComment(Database db, Root root, string current, string sent, string label, string source)
        {
            // Trace: sent null returns current with no event. Current "A" with sent "  " gives
            // next null, "A" vs "" differ, so "label cleared by source" is logged and null is
            // returned. Current null with sent "" compares "" to "" and returns null with no
            // event.
            if (sent == null)
                return current; // no intention to change

            string next = string.IsNullOrWhiteSpace(sent) ? null : sent;
            // Null and empty are compared as equal, so clearing an already-empty column is not
            // audited.
            string curDb = current ?? "";
            string nextDb = next ?? "";

            if (curDb == nextDb)
                return current; // no change

            string eventDescription =
                next == null
                ? $"{label} cleared by {source}"
                : $"{label} [{next}] changed by {source}";
            // Logged as ChangeState with empty comments. The caller stores the returned value,
            // which may be null.
            Helpers.LogRootEvent(db, root, RootEventTypeEnum.ChangeState, eventDescription);
            return next;
        }

        public static void LogPartEvent(Database db, Part part, PartEventTypeEnum eventType, String description, String comments = "")
        {
            // Same null-to-empty rule as LogRootEvent. Part events carry no location.
            if (comments == null)
                comments = "";

            PartEvent partEvent = new PartEvent(db);
            partEvent.PartId = part.PartId;
            partEvent.PartEventTypeId = (int)eventType;
            partEvent.Description = description;
            partEvent.Comments = comments;
            partEvent.InsertOrUpdate();

            _log.LogInformation("PartEvent | {PartId} {PartName} | {EventType} | {Description} | {Comments}",
                                part.PartId,
                                part.PartName,
                                eventType,
                                description,
                                comments);
        }

        public static void LogHeatEvent(Database db, Heat heat, HeatEventTypeEnum eventType, String description, String comments = "", String Value = "", String rootName = null, String locationName = null)
        {
            //Derteminar en qué location esta el ladleId
            //Con el rootid podemos mirar cual es el locationId de la olla
            String locationNameOlla = locationName ?? "";
            // The location is only looked up when the caller passes none. An explicit
            // locationName, even an empty one, is used as given.
            if (locationName == null)
            {
                try
                {
                    // The path runs from the heat's ladle root to that root's LocationId and then
                    // to the Location row. Any failure along it, such as a root with no LocationId
                    // making .Value throw, is swallowed and leaves the name empty. A heat with no
                    // ladle gets the literal text "null".
                    locationNameOlla = heat.LadleId != null ? Location.SelectOne(db, Root.SelectOne(db, (int)heat.LadleId).LocationId.Value).LocationName : "null";
                }
                catch (Exception) { }
            }

            if (comments == null)
                comments = "";

            HeatEvent heatEvent = new HeatEvent(db);
            heatEvent.HeatId = heat.HeatId;
            heatEvent.HeatName = heat.HeatName;
            // rootName wins when given. Otherwise the ladle root is read again, outside the try,
            // and a heat without a ladle gets the literal "null".
            heatEvent.LadleName = rootName ?? (heat.LadleId != null ? Root.SelectOne(db, (int)heat.LadleId).RootName : "null");

            heatEvent.LocationName = locationNameOlla;
            heatEvent.HeatEventTypeId = (int)eventType;
            heatEvent.Description = description;
            heatEvent.Comments = comments;
            heatEvent.Value = Value;
            heatEvent.InsertOrUpdate();

            _log.LogInformation("HeatEvent | Heat {HeatName} | Ladle {LadleName} | LocationName {LocationName} | {EventType} |  {Value} | {Description} | {Comments}",
                                heat.HeatName,
                                heatEvent.LadleName,
                                heatEvent.LocationName,
                                eventType,
                                Value,
                                description,
                                comments);
        }

        public static int DifferenceInSeconds(DateTime? start, DateTime? end)
        {
            // Returns 0 when either end is missing rather than failing.
            if (!start.HasValue || !end.HasValue)
                return 0;

            // The fractional part is cut off: 10:00:00 to 10:01:30.9 gives 90, and an end before
            // the start gives a negative count.
            return (int)((DateTime)end).Subtract((DateTime)start).TotalSeconds;
        }

        public static void UpdateLadleMetrics(CommonLibrary.Database.Database _db, int? rootId, DateTime? timeStamp)
        {
            // Without a timestamp nothing is refreshed or logged.
            if (!timeStamp.HasValue)
                return;

            timeStamp = timeStamp?.AddSeconds(-1); // VERY IMP else next heat/root might not show in the results

            Parameter RootIdPram = new Parameter { InputDirection = true, Name = "RootId", value = rootId };
            Parameter TimestampPram = new Parameter { InputDirection = true, Name = "Timestamp", value = timeStamp };
            // The root type tells the shared REF.UpdateMetricCache procedure which kind of root to
            // refresh. UpdateTundishMetrics calls the same procedure with the tundish type.
            Parameter RootTypePram = new Parameter { InputDirection = true, Name = "RootTypeId", value = (int)RootTypeEnum.Ladle };
            var parameters = new List<CommonLibrary.Database.Parameter> { RootIdPram, TimestampPram, RootTypePram };
            _db.ExecuteStoredProcedure("REF.UpdateMetricCache", parameters);

            _log.LogInformation("UpdateLadleMetrics {RootId} {TimeStamp}", rootId, timeStamp);
        }

        public static void UpdateTundishMetrics(CommonLibrary.Database.Database _db, int? tundishId, DateTime? timeStamp)
        {
            if (!timeStamp.HasValue)
                return;

            // The shift here is one second later, the opposite direction to the ladle and dress
            // variants.
            timeStamp = timeStamp?.AddSeconds(1); // VERY IMP else next heat/root might not show in the results

            Parameter RootTypePram = new Parameter { InputDirection = true, Name = "RootTypeId", value = (int)RootTypeEnum.Tundish };
            // Only the root type is sent to the procedure. The tundishId and the shifted timestamp
            // appear only in the log line below.
            var parameters = new List<CommonLibrary.Database.Parameter> { RootTypePram };
            _db.ExecuteStoredProcedure("REF.UpdateMetricCache", parameters);

            _log.LogInformation("UpdateTundishMetrics {TundishId} {TimeStamp}", tundishId, timeStamp);
        }

        public static void UpdateDressCache(CommonLibrary.Database.Database _db, int? rootId, DateTime? timeStamp)
        {
            if (!timeStamp.HasValue)
                return;

            // One second earlier, as in UpdateLadleMetrics. Both the root id, which may be null,
            // and the shifted timestamp reach REF.UpdateDressCache.
            timeStamp = timeStamp?.AddSeconds(-1); // VERY IMP else next heat/root might not show in the results

            Parameter RootIdPram = new Parameter { InputDirection = true, Name = "RootId", value = rootId };
            Parameter TimestampPram = new Parameter { InputDirection = true, Name = "Timestamp", value = timeStamp };
            var parameters = new List<CommonLibrary.Database.Parameter> { RootIdPram, TimestampPram };
            _db.ExecuteStoredProcedure("REF.UpdateDressCache", parameters);

            _log.LogInformation("UpdateDressCache {RootId} {TimeStamp}", rootId, timeStamp);
        }

        /*
        Update the heats after a change is done. This is done with SP UpdateSequenceHeats
        */
        public static void UpdateSequenceHeats(CommonLibrary.Database.Database _db, int sequenceId)
        {
            // The sequence id is passed through unchecked, and the procedure is responsible for
            // the heats it touches.
            Parameter SequenceIdPram = new Parameter { InputDirection = true, Name = "SequenceId", value = sequenceId };

            var parameters = new List<CommonLibrary.Database.Parameter> { SequenceIdPram };
            _db.ExecuteStoredProcedure("[REF].[UpdateSequenceHeats]", parameters);

            _log.LogInformation("UpdateSequenceHeats {SequenceId}", sequenceId);
        }

        public static Heat GetHeatInLadle(CommonLibrary.Database.Database _db, int ladleId)
        {
            // Most recent heat by TapStartTime among the accepted, tapped or complete heats in
            // this ladle, or null. Heats in other states are ignored even if newer.
            string wherestr = $"LadleId={ladleId} and HeatStateId in ({(int)HeatStateEnum.Accepted},{(int)HeatStateEnum.Tapped},{(int)HeatStateEnum.Complete})";
            return Heat.SelectMany(_db, wherestr, "TapStartTime desc").FirstOrDefault();
        }

        public static Location GetLastTapLocation(CommonLibrary.Database.Database db, string eafName)
        {
            // A fixed map from furnace name to LocationId. The default string comparer is
            // case-sensitive, and a name not listed makes the indexer below throw
            // KeyNotFoundException.
            Dictionary<string, int> EAFs = new Dictionary<string, int>
            {
                ["EAF1"] = 56,
                ["EAF2"] = 57,
                ["EAF3"] = 58
            };

            return Location.SelectMany(db, $"LocationId = {EAFs[eafName]}").FirstOrDefault();
        }

        public static ActionResponse UpdateSourceEventForTundish(
            Database db,
            int sequenceId,
            DateTime? timestamp = null)
        {
            Sequence sequence = Sequence.SelectOne(db, sequenceId);

            // A missing sequence gives a failed response, and nothing is written or refreshed.
            if (sequence == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"sequence with sequenceId {sequenceId} not found. Couldn't create Source Event"
                };
            }

            // A tundish source event is identified by the pair of sequence id (as Identifier) and
            // the sequence's tundish root id.
            SourceEvent sourceEvent = SourceEvent.SelectMany(db,
                $"Identifier = {sequence.SequenceId} " +
                $"and RootId = {sequence.TundishId}")
                .FirstOrDefault();

            // A new event takes the given timestamp, or local DateTime.Now when none is given.
            if (sourceEvent == null)
            {
                sourceEvent = new SourceEvent(db);
                sourceEvent.Identifier = sequenceId;
                sourceEvent.RootId = sequence.TundishId;
                sourceEvent.Timestamp = timestamp ?? DateTime.Now;
                sourceEvent.Insert();
            }
            else if (timestamp.HasValue)
            {
                sourceEvent.Timestamp = timestamp.Value;
                sourceEvent.Update();
            }

            // Both refreshes run on the create path and the existing path alike, using the event's
            // final timestamp. Each wrapper then applies its own one-second shift.
            Helpers.UpdateTundishMetrics(db, sequence.TundishId, sourceEvent.Timestamp);
            Helpers.UpdateDressCache(db, sequence.TundishId, sourceEvent.Timestamp);

            // On success, Result carries the SourceEventId of the found or new event.
            return new ActionResponse
            {
                Success = true,
                Result = sourceEvent.SourceEventId
            };
        }
    }
}
