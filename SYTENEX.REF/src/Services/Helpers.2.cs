/*
 * Groups static database helpers: queries that pick a free location of a given type, writers that
 * record root, part and heat events to their tables and to the logger, and stored-procedure calls
 * that refresh metric, dress and sequence caches. The event and cache methods log through the
 * static logger, so Init must run before them. Each method works on the Database its caller passes
 * in, and the logger is the only shared state. UpdateSourceEventForTundish ties these together by
 * upserting a tundish source event and then refreshing the tundish metric and dress caches with
 * its timestamp.
 */
using CommonLibrary;
using CommonLibrary.Database;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MES.Framework.API;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Services
{
	public static class Helpers
	{
        /// <summary>
        /// Set once by Init and shared by every caller; until then it is null and any logging
        /// method here fails.
        /// </summary>
        private static ILogger<Startup> _log;

        public static void Init(ILogger<Startup> log)
        {
            _log = log;
        }

        /// <summary>
        /// Returns the first active in-queue location of the given root type that no active Root
        /// occupies, or null if every one is taken. No ordering is passed to SelectMany, so which
        /// free row comes first is left to it.
        /// </summary>
        public static Location GetAvailableLocationInQueue(Database db, RootTypeEnum rootType)
        {
            return Location.SelectMany(db,
                $"LocationTypeId = {(int)LocationTypeEnum.L3_InQueue} " +
                $" and IsActive = 1 " +
                $" and LocationId not in (select r.LocationId from REF.Root r where r.IsActive = 1) " +
                $" and RootTypeId={(int)rootType}").FirstOrDefault();
        }

        /// <summary>
        /// Considers both in-use and in-queue tundish locations. The sort puts the higher
        /// LocationTypeId first and breaks ties by the lowest LocationId, so one type is always
        /// drained before the other.
        /// </summary>
        public static Location GetAvailableLocationForTundish(Database db)
        {
            return Location.SelectMany(db,
                $"LocationTypeId IN ({(int)LocationTypeEnum.L2_InUse}, {(int)LocationTypeEnum.L3_InQueue}) " +
                $" and IsActive = 1 " +
                $" and LocationId not in (select r.LocationId from REF.Root r where r.IsActive = 1) " +
                $" and RootTypeId={(int)RootTypeEnum.Tundish}", 
                "LocationTypeId DESC, LocationId ASC").FirstOrDefault();
        }

        public static Location GetAvailableTundishLocationInOOS(Database db)
        {
            // The subquery excludes any location currently held by an active Root, so only empty
            // slots qualify.
            var where =
                $"LocationTypeId = {(int)LocationTypeEnum.L4_OutOfService} " +
                $" and IsActive = 1 " +
                $" and LocationId not in (select r.LocationId from REF.Root r where r.IsActive = 1) " +
                $" and RootTypeId={(int)RootTypeEnum.Tundish}";

            // Ordering by LocationId makes the choice deterministic: the lowest free id wins, or
            // null when none is free.
            return Location.SelectMany(db, where, "LocationId").FirstOrDefault();
        }

        public static Location GetAvailableTundishLocationInReturnedQueue(Database db)
        {
            var where =
                $"LocationTypeId = {(int)LocationTypeEnum.L7_ReturnedTundish} " +
                $" and IsActive = 1 " +
                $" and LocationId not in (select r.LocationId from REF.Root r where r.IsActive = 1) " +
                $" and RootTypeId={(int)RootTypeEnum.Tundish}";

            // Same rule as the out-of-service lookup, but over returned-tundish locations.
            return Location.SelectMany(db, where, "LocationId").FirstOrDefault();
        }

        /// <summary>
        /// True only when the id is an active tundish location whose name starts with "Build Stand"
        /// or "Floor Stand" and no active Root sits on it.
        /// </summary>
        public static bool IsAvailableBuildStand(Database db, int locationId)
        {
            var where =
                $"LocationId = {locationId} " +
                $" and RootTypeId = {(int)RootTypeEnum.Tundish} " +
                $" and IsActive = 1 " +
                $" and (LocationName LIKE 'Build Stand%' or LocationName LIKE 'Floor Stand%') " +
                $" and LocationId not in (select r.LocationId from REF.Root r where r.IsActive = 1)";

            return Location.SelectMany(db, where
                ).Any();
        }


        /// <summary>
        /// Stores the root's current LocationId with the event, so the event records where the root
        /// was at the moment of the call.
        /// </summary>
        public static void LogRootEvent(Database db, Root root, RootEventTypeEnum eventType, string description, string comments = "")
        {
            // A null comment becomes an empty string, so the stored row and the log line never
            // carry null.
            if (comments == null)
                comments = "";
            var rootEvent = new RootEvent(db);
            rootEvent.RootId = root.RootId;
            rootEvent.LocationId = root.LocationId;
            rootEvent.RootEventTypeId = (int)eventType;
            rootEvent.Description = description;
            rootEvent.Comments = comments;
            rootEvent.InsertOrUpdate();
            // Uses the static logger, so Init must have run.
            _log.LogInformation("RootEvent | {RootName} | {EventType} | {Description} | {Comments}", root.RootName, eventType, description, comments);
        }

        public static void LogPartEvent(Database db, Part part, PartEventTypeEnum eventType, string description, string comments = "")
        {
            if (comments == null)
                comments = "";
            var partEvent = new PartEvent(db);
            partEvent.PartId = part.PartId;
            partEvent.PartEventTypeId = (int)eventType;
            partEvent.Description = description;
            partEvent.Comments = comments;
            partEvent.InsertOrUpdate();
            _log.LogInformation("PartEvent | {PartId} {PartName} | {EventType} | {Description} | {Comments}", part.PartId, part.PartName, eventType, description, comments);
        }
        /// <summary>
        /// An explicit locationName wins. Otherwise the location is found through the heat's ladle,
        /// and a heat with no ladle is recorded as the literal text "null".
        /// </summary>
        public static void LogHeatEvent(Database db, Heat heat, HeatEventTypeEnum eventType, string description, string comments, string Value, string rootName = null, string locationName = null)
        {
            string LocationName = locationName ?? "";
            if (locationName == null)
            {
                // Any failure in the ladle-to-location lookup is swallowed and leaves the empty
                // default in place, so the event is still written.
                try { LocationName = heat.LadleId != null ? Location.SelectOne(db, Root.SelectOne(db, (int)heat.LadleId).LocationId.Value).LocationName : "null"; } catch { }
            }
            if (comments == null)
                comments = "";
            var heatEvent = new HeatEvent(db);
            heatEvent.HeatId = heat.HeatId;
            heatEvent.HeatName = heat.HeatName;
            // Unlike the location lookup, this ladle lookup is not wrapped, so an exception here
            // reaches the caller before anything is inserted.
            heatEvent.LadleName = rootName ?? (heat.LadleId != null ? Root.SelectOne(db, (int) heat.LadleId).RootName : "null");
            heatEvent.LocationName = LocationName;
            heatEvent.HeatEventTypeId = (int)eventType;
            heatEvent.Description = description;
            heatEvent.Comments = comments;
            heatEvent.Value = Value;
            heatEvent.InsertOrUpdate();
            _log.LogInformation("HeatEvent | Heat {HeatName} | Ladle {LadleName} | LocationName {LocationName} | {EventType} |  {Value} | {Description} | {Comments}", heat.HeatName, heatEvent.LadleName, heatEvent.LocationName, eventType, Value, description, comments);

        }

        /// <summary>
        /// Returns 0 if either end is null. Otherwise the fractional part is truncated: 10:00:00 to
        /// 10:01:30.9 gives 90. An end before the start gives a negative result.
        /// </summary>
        public static int DifferenceInSeconds(DateTime? start, DateTime? end)
        {
            if (start == null || end == null)
                return 0;
            else
                return (int)end.Value.Subtract(start.Value).TotalSeconds;
        }

        public static void UpdateLadleMetrics(Database _db, int? rootId, DateTime? timeStamp)
        {
            // With no timestamp, nothing is sent to the database and nothing is logged.
            if (timeStamp == null)
            {
                return;
            }

            // The timestamp is moved back one second before it is sent; for example, 12:00:00
            // becomes 11:59:59.
            timeStamp = timeStamp?.AddSeconds(-1);
            var parameterList = new List<CommonLibrary.Database.Parameter>
            {
                new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "RootId", value = rootId },
                new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "Timestamp", value = timeStamp },
                new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "RootTypeId", value = (int)RootTypeEnum.Ladle }
            };

            // REF.UpdateMetricCache is also called by UpdateTundishMetrics; here it gets the root,
            // the shifted time and the ladle root type.
            _db.ExecuteStoredProcedure("REF.UpdateMetricCache", parameterList);
            _log.LogInformation("UpdateLadleMetrics {RootId} {TimeStamp}", rootId, timeStamp);
        }

        public static void UpdateTundishMetrics(Database _db, int? tundishId, DateTime? timeStamp)
        {
            // Returns without any database call when the timestamp is null.
            if (timeStamp == null)
            {
                return;
            }

            // Moves the time forward one second, for example 12:00:00 to 12:00:01.
            timeStamp = timeStamp?.AddSeconds(1);
            var parameterList = new List<CommonLibrary.Database.Parameter>
            {
                new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "RootTypeId", value = (int)RootTypeEnum.Tundish }
            };

            // Sends only the tundish root type to the shared metric-cache procedure.
            _db.ExecuteStoredProcedure("REF.UpdateMetricCache", parameterList);
            _log.LogInformation("UpdateTundishMetrics {TundishId} {TimeStamp}", tundishId, timeStamp);
        }

        public static void UpdateDressCache(Database _db, int? rootId, DateTime? timeStamp)
        {
            if (timeStamp == null)
            {
                return;
            }

            // The same one-second step back as in UpdateLadleMetrics. A null rootId is still
            // passed through as the parameter value.
            timeStamp = timeStamp?.AddSeconds(-1);
            var rootIdParameter = new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "RootId", value = rootId };
            var timeParameter = new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "Timestamp", value = timeStamp };
            var parameterList = new List<CommonLibrary.Database.Parameter> { rootIdParameter, timeParameter };

            _db.ExecuteStoredProcedure("REF.UpdateDressCache", parameterList);
            _log.LogInformation("UpdateDressCache {RootId} {TimeStamp}", rootId, timeStamp);
        }

        /// <summary>
        /// Unlike the cache methods, this one has no early return and always runs the procedure.
        /// </summary>
        public static void UpdateSequenceHeats(Database _db, int sequenceId)
        {
            var sequenceIdParameter = new CommonLibrary.Database.Parameter() { InputDirection = true, Name = "SequenceId", value = sequenceId };
            var parameterList = new List<CommonLibrary.Database.Parameter>();
            parameterList.Add(sequenceIdParameter);

            _db.ExecuteStoredProcedure("[REF].[UpdateSequenceHeats]", parameterList);
            _log.LogInformation("UpdateSequenceHeats {SequenceId}", sequenceId);
        }

        public static Heat GetHeatInLadle(Database _db, int ladleId)
        {
            // Takes the heat with the latest TapStartTime whose state is still Ladle, Tundish or
            // ICCM, or null if the ladle holds none.
            return Heat.SelectMany(_db, $"LadleId={ladleId} and HeatStateId in ({(int)HeatStateEnum.Ladle},{(int)HeatStateEnum.Tundish},{(int)HeatStateEnum.ICCM})", "TapStartTime desc").FirstOrDefault();
        }
        public static Location GetLastTapLocation(Database db, string eafName)
        {
            // Maps the furnace name to a fixed location id. A name not listed makes the indexer
            // throw KeyNotFoundException.
            Dictionary<string, int> locationMap = new()
            {
                {"EAF1", 56 },
                {"EAF2", 57 },
                {"EAF3", 58 }
            };

            return Location.SelectMany(db, $"LocationId = {locationMap[eafName]}").FirstOrDefault();
        }

        public static ActionResponse UpdateSourceEventForTundish(Database db, int sequenceId, DateTime? timestamp)
        {
            // A missing sequence returns a failure response without writing anything.
            var sequence = Sequence.SelectOne(db, sequenceId);

            if (sequence == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"sequence with sequenceId {sequenceId} not found. Couldn't create Source Event"
                };
            }

            // A source event is identified by the sequence id together with the sequence's
            // tundish, so each such pair has at most the one row this method creates.
            var sourceEvent = SourceEvent.SelectMany(db, $"Identifier = {sequence.SequenceId} and RootId = {sequence.TundishId}").FirstOrDefault();

            if (sourceEvent == null)
            {
                sourceEvent = new SourceEvent(db)
                {
                    Identifier = sequenceId,
                    RootId = sequence.TundishId,
                    Timestamp = timestamp ?? DateTime.Now,
                };

                sourceEvent.Insert();
            }
            else
            {
                // For an existing event, a null timestamp keeps the stored time instead of
                // overwriting it.
                if (timestamp != null)
                {
                    sourceEvent.Timestamp = (DateTime)timestamp;
                    sourceEvent.Update();
                }
            }

            // Both caches are refreshed with the event's effective timestamp, which is never null
            // at this point, so neither call returns early.
            UpdateTundishMetrics(db, sequence.TundishId, sourceEvent.Timestamp);
            UpdateDressCache(db, sequence.TundishId, sourceEvent.Timestamp);

            // The Result carries the event's SourceEventId, whether it was just inserted or
            // already existed.
            return new ActionResponse()
            {
                Success = true,
                Result = sourceEvent.SourceEventId
            };
        }
    }
}
