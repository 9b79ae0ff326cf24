/*
 * Reads and changes ladle records over one database connection that the constructor opens and
 * Dispose closes. Read methods build SQL filter strings, often from a date window that defaults to
 * the 90 days ending now, and pass them to view models or raw selects whose rows are mapped to
 * DTOs. Ladle location changes go through MoveLadle, which validates the target, bumps any
 * occupant to a free queue location and writes move events, returning null on success; callers
 * then may create a turnaround task group instance. When a move or a state change needs an AMEPA
 * test, the move, the state update and the test row (or a pending-test row when the test is
 * skipped) are written between BeginTransaction and CommitTransaction, with a rollback on
 * rejection or error, and heat finishing and turnaround creation run only after the commit. The
 * tap temperature alert methods read and update their configuration and alert list through stored
 * procedures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using WELSAVAN.Core.API.Models;
using CommonLibrary.Database;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using MES.Framework.API.REF.FormModels;
using SYTENEX.REF.Models;
using Newtonsoft.Json;
using bravilor;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Each instance creates and owns its own Database, while the HeatDAL and TaskGroupInstanceDAL
    /// are injected and used for heat updates and turnaround creation.
    /// </summary>
    public class LadleDAL : IDisposable
    {
        /// <summary>
        /// Created and opened in the constructor and disposed in Dispose; the methods here pass it
        /// to every view query, stored procedure and Helpers call, and begin, commit and roll back
        /// their transactions on it.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<LadleDAL> _log;
        private readonly HeatDAL _heatDal;
        private readonly TaskGroupInstanceDAL _tgiDAL;
        /// <summary>
        /// Disposes only the database this instance created; the injected DALs are not disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            _db.Dispose();
        }

        /// <summary>
        /// Opens the connection at construction with the connection string named REF, so every
        /// method can use _db without opening it first.
        /// </summary>
        public LadleDAL(ILogger<LadleDAL> logger, IConfiguration configuration, RootDAL rootDal, HeatDAL heatDal,
            TaskGroupInstanceDAL tgiDal)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _heatDal = heatDal;
            _tgiDAL = tgiDal;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        /// <summary>
        /// Doubles each single quote so the value can be placed between single quotes in the
        /// hand-built filter strings below; for example a'b becomes a''b. Null is returned as null,
        /// which concatenates into a string as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Collects locations, EAF status, ladles due an AMEPA return test and pending AMEPA tests
        /// into one response. ToDictionary throws if two rows share a LocationId or an EAFName, so
        /// those keys must be unique in their views.
        /// </summary>
        public LadlePlantOverviewResponse GetPlantOverview()
        {
            LadlePlantOverviewResponse response = new LadlePlantOverviewResponse();
            IEnumerable<LocationDTO> locations = vLadleLocation.SelectMany(_db, "", "", 0).Select(z => new LocationDTO(z));
            response.Locations = locations.ToDictionary(x => x.LocationId, x => x);
            var eafStatusList = vEAFStatus.SelectMany(_db, "", "", 10);
            response.EAFs = eafStatusList.ToDictionary(x => x.EAFName, x => x);
            response.AmepaReturnDueRootIds = LadleAmepaRule.GetRootIdsWithReturnTestDue(_db);
            response.AmepaPendingTests = LadleAmepaRule.GetPendingTests(_db);

            return response;
        }
        
        /// <summary>
        /// Returns the task group instances of one root created inside a date window, newest first.
        /// Both bounds are optional strings: a missing or unparsable to means now, and a missing or
        /// unparsable from means 90 days before the effective to, so with neither given the window
        /// is the last 90 days.
        /// </summary>
        public List<vShortTaskGroupInstance> GetTGIsForRoot(int rootId, DateRangeParams dateRangeParams)
        {
            System.DateTime fromDate;
            // AssumeUniversal reads a string without a zone as UTC, but without AdjustToUniversal
            // the parsed value comes back as local time; the ToUniversalTime calls below turn it
            // back into UTC before formatting.
            bool validFrom = System.DateTime.TryParse(dateRangeParams.from, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out fromDate);
            System.DateTime toDate;
            bool validTo = System.DateTime.TryParse(dateRangeParams.to, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out toDate);
            System.DateTime toEffective = validTo ? toDate : System.DateTime.UtcNow;
            System.DateTime fromEffective = validFrom ? fromDate : toEffective.AddDays(-90);

            // Both bounds are inclusive and written with millisecond precision; if from is after
            // to, no row can satisfy both.
            string timeFilter = $" AND CreationTimestamp >= '{fromEffective.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}'" +
                                $" AND CreationTimestamp <= '{toEffective.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}'";

            var vShortTGI = vShortTaskGroupInstance.SelectMany(_db, $"RootId={rootId} {timeFilter}", "CreationTimestamp desc");
            return vShortTGI;
            
        }

        /// <summary>
        /// Lists every AMEPA test of one ladle, newest first, with the test ID as a tie-breaker
        /// when two tests share a timestamp. The inner join drops any test whose WorkerId has no
        /// Worker row.
        /// </summary>
        public List<LadleAmepaTestDTO> GetAmepaTests(int rootId)
        {
            DataTable table = _db.ExecuteSelect($@"
                SELECT t.LadleAmepaTestId, t.RootId, t.Stage, t.Result, t.Comment, t.WorkerId, w.WorkerName,
                       t.CreatedBy, t.Timestamp, t.RootEventId
                FROM REF.LadleAmepaTest t
                INNER JOIN REF.Worker w ON w.WorkerId = t.WorkerId
                WHERE t.RootId = {rootId}
                ORDER BY t.Timestamp DESC, t.LadleAmepaTestId DESC");
            var tests = new List<LadleAmepaTestDTO>();
            foreach (DataRow row in table.Rows)
            {
                // The stored timestamp is labelled UTC with SpecifyKind without shifting its
                // value, so it serialises as UTC; a NULL text column becomes an empty string
                // through DBNull.ToString.
                tests.Add(new LadleAmepaTestDTO
                {
                    LadleAmepaTestId = Convert.ToInt32(row["LadleAmepaTestId"]),
                    RootId = Convert.ToInt32(row["RootId"]),
                    Stage = row["Stage"].ToString(),
                    Result = row["Result"].ToString(),
                    Comment = row["Comment"].ToString(),
                    WorkerId = Convert.ToInt32(row["WorkerId"]),
                    WorkerName = row["WorkerName"].ToString(),
                    CreatedBy = row["CreatedBy"].ToString(),
                    Timestamp = DateTime.SpecifyKind(Convert.ToDateTime(row["Timestamp"]), DateTimeKind.Utc),
                    RootEventId = Convert.ToInt32(row["RootEventId"])
                });
            }
            return tests;
        }

        /// <summary>
        /// Uses the same window rules as GetTGIsForRoot, applied to TapStartTime, and matches the
        /// root ID against the view's LadleId column.
        /// </summary>
        public List<vHeat> GetHeatList(int rootId, DateRangeParams dateRangeParams)
        {
            System.DateTime fromDate;
            bool validFrom = System.DateTime.TryParse(dateRangeParams.from, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out fromDate);
            System.DateTime toDate;
            bool validTo = System.DateTime.TryParse(dateRangeParams.to, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out toDate);
            System.DateTime toEffective = validTo ? toDate : System.DateTime.UtcNow;
            System.DateTime fromEffective = validFrom ? fromDate : toEffective.AddDays(-90);

            string timeFilter = $" AND TapStartTime >= '{fromEffective.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}'" +
                                $" AND TapStartTime <= '{toEffective.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}'";

            var heatList = vHeat.SelectMany(_db, $"LadleId={rootId} {timeFilter}", "TapStartTime desc");
            return heatList;
        }

        /// <summary>
        /// Unlike the other date-filtered lists this one has no default window: each bound is added
        /// only when it parses and the root filter only when a root is given, so the filter is an
        /// empty string when none applies.
        /// </summary>
        public List<vLadleCampaigns> GetLadleCampaigns(int? rootId, DateRangeParams dateRangeParams)
        {
            List<string> filters = new List<string>();
            if (rootId.HasValue)
            {
                filters.Add($"RootId={rootId.Value}");
            }

            System.DateTime fromDate;
            bool validFrom = System.DateTime.TryParse(dateRangeParams.from, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out fromDate);
            System.DateTime toDate;
            bool validTo = System.DateTime.TryParse(dateRangeParams.to, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out toDate);
            if (validFrom)
            {
                filters.Add("StartTime >= '" + fromDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'");
            }
            if (validTo)
            {
                filters.Add("StartTime <= '" + toDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'");
            }

            // For example, root 12 with only a valid from gives RootId=12 AND StartTime >=
            // followed by the quoted UTC time.
            var filter = string.Join(" AND ", filters);
            var vLadleCampaigns = SYTENEX.REF.Models.vLadleCampaigns.SelectMany(_db, filter, "StartTime desc");
            return vLadleCampaigns;
        }

        /// <summary>
        /// Moves the ladle and creates a turnaround only when MoveLadle returns null, meaning a
        /// real move happened. Any non-null MoveLadle response, including the Success response for
        /// a ladle already at the target, is returned as is and skips the turnaround.
        /// </summary>
        public ActionResponse ChangeLadleLocation(int rootId, int locationId, string source)
        {
            return MoveLadle(rootId, locationId, source) ?? CreateTurnaroundAtServiceLocation(rootId, locationId);
        }

        /// <summary>
        /// Used when the caller can supply an AMEPA test and a new ladle state. If the root is
        /// missing or the move needs no test, it falls back to the plain move and the form is
        /// ignored.
        /// </summary>
        public ActionResponse ChangeLadleLocation(int rootId, int locationId, ChangeLadleLocationForm form, string source)
        {
            Root root = Root.SelectOne(_db, rootId);
            if (root == null || !LadleAmepaRule.MoveRequiresTest(_db, root, locationId))
            {
                return ChangeLadleLocation(rootId, locationId, source);
            }

            // A skipped test is allowed on this path and is recorded as a pending test after the
            // move; a provided test is validated before anything is written.
            var skipTest = LadleAmepaRule.IsSkipped(form?.AmepaTest);
            if (!skipTest)
            {
                var invalidTest = LadleAmepaRule.ValidateTest(_db, form?.AmepaTest);
                if (invalidTest != null) return invalidTest;
            }

            RootState targetState = null;
            // The state is changed only when the form names a different state, which must exist
            // and belong to the ladle root type. InService together with a test-requiring move is
            // refused with the same rejection ChangeLadleCurrentStatus uses.
            if (form?.RootStateId != null && form.RootStateId != root.RootStateId)
            {
                targetState = RootState.SelectOne(_db, form.RootStateId.Value);
                if (targetState == null || targetState.RootTypeId != (int)RootTypeEnum.Ladle)
                {
                    return new ActionResponse { Success = false, Result = $"Ladle state {form.RootStateId} not found" };
                }
                if (targetState.RootStateId == (int)RootStateEnum.InService)
                {
                    return InServiceAtLg4Rejection(root, Location.SelectOne(_db, locationId));
                }
            }

            // The heat is read before the transaction and before any state change, and this same
            // heat is later passed to FinishHeatIfOutOfService.
            Heat heat = Helpers.GetHeatInLadle(_db, rootId);
            string stateMessage = null;
            // A failed BeginTransaction returns a failure before anything is written.
            if (!_db.BeginTransaction())
                return new ActionResponse { Success = false, Result = "Could not start the transaction" };

            ActionResponse rejection;
            try
            {
                // Any non-null response from MoveLadle, including its already-at-target Success
                // response, is rolled back and returned to the caller.
                rejection = MoveLadle(rootId, locationId, source);
                if (rejection != null)
                {
                    _db.RollbackTransaction();
                    return rejection;
                }

                // The root is reloaded after MoveLadle so the check sees the stored location; a
                // mismatch throws so the catch rolls back.
                root = SYTENEX.REF.Models.Root.SelectOne(_db, rootId);
                if (root.LocationId != locationId)
                {
                    throw new InvalidOperationException("Failed to move ladle " + root.RootName);
                }

                if (targetState != null)
                {
                    stateMessage = ApplyLadleState(root, targetState, source);
                }

                // The AMEPA row is written after the move and state change and before the commit,
                // so a failure here also rolls back the move. The stage recorded on this path is
                // always LG4.
                if (skipTest)
                {
                    InsertPendingAmepaTest(rootId, source);
                }
                else
                {
                    InsertAmepaTest(rootId, "LG4", form.AmepaTest, source);
                }
                _db.CommitTransaction();
            }
            catch (Exception error)
            {
                // RollbackAfterError only logs a failed rollback, so the throw statement rethrows
                // the original error to the caller.
                RollbackAfterError(error, rootId);
                throw;
            }

            // Heat finishing and turnaround creation run after the commit, so a failure in them
            // leaves the committed move in place.
            if (targetState != null)
            {
                FinishHeatIfOutOfService(heat, root, stateMessage, source);
            }

            return CreateTurnaroundAtServiceLocation(rootId, locationId);
        }

        /// <summary>
        /// Shared rejection for a request that both sets the InService state and makes a move that
        /// needs an AMEPA test.
        /// </summary>
        private static ActionResponse InServiceAtLg4Rejection(Root root, Location location)
        {
            return new ActionResponse
            {
                Success = false,
                Result = $"Ladle {root.RootName} cannot be InService and move to {location.LocationName} at the same time"
            };
        }

        /// <summary>
        /// Logs the original error, then tries a rollback; a rollback exception is logged as a
        /// warning and swallowed, so the caller's throw statement rethrows the original error
        /// rather than the rollback one.
        /// </summary>
        private void RollbackAfterError(Exception error, int rootId)
        {
            _log.LogError(error, "Error moving ladle {RootId} with an AMEPA test", rootId);
            try
            {
                _db.RollbackTransaction();
            }
            catch (Exception rollbackError)
            {
                _log.LogWarning(rollbackError, "The transaction of ladle {RootId} had already ended", rootId);
            }
        }

        /// <summary>
        /// Writes one completed AMEPA test through a stored procedure. The comment is trimmed and
        /// WorkerId is read with .Value, so neither may be null here; each caller reaches this only
        /// after ValidateTest returned null for the same test.
        /// </summary>
        private void InsertAmepaTest(int rootId, string stage, AmepaTestForm test, string source)
        {
            _db.ExecuteStoredProcedure("REF.InsertLadleAmepaTest", new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "RootId", value = rootId },
                new Parameter { InputDirection = true, Name = "Stage", value = stage },
                new Parameter { InputDirection = true, Name = "Result", value = test.Result },
                new Parameter { InputDirection = true, Name = "Comment", value = test.Comment.Trim() },
                new Parameter { InputDirection = true, Name = "WorkerId", value = test.WorkerId.Value },
                new Parameter { InputDirection = true, Name = "CreatedBy", value = source }
            });
        }

        /// <summary>
        /// Records that a test is owed for the ladle, with only the root and the caller's source;
        /// SavePendingAmepaTest accepts a test later only while LadleAmepaRule.HasPendingTest is
        /// true for that ladle.
        /// </summary>
        private void InsertPendingAmepaTest(int rootId, string source)
        {
            _db.ExecuteStoredProcedure("REF.InsertLadleAmepaPendingTest", new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "RootId", value = rootId },
                new Parameter { InputDirection = true, Name = "CreatedBy", value = source }
            });
        }

        /// <summary>
        /// Accepts a late AMEPA test and fails if the root is missing or no test is pending. The
        /// test is validated before the transaction starts and stored with stage LG4 as the only
        /// write inside it.
        /// </summary>
        public ActionResponse SavePendingAmepaTest(int rootId, AmepaTestForm test, string source)
        {
            Root root = Root.SelectOne(_db, rootId);
            if (root == null || !LadleAmepaRule.HasPendingTest(_db, rootId))
            {
                return new ActionResponse { Success = false, Result = $"Ladle {rootId} has no pending AMEPA test" };
            }

            var invalidTest = LadleAmepaRule.ValidateTest(_db, test);
            if (invalidTest != null) return invalidTest;

            if (!_db.BeginTransaction())
                return new ActionResponse { Success = false, Result = "Could not start the transaction" };

            try
            {
                InsertAmepaTest(rootId, "LG4", test, source);
                _db.CommitTransaction();
            }
            catch (Exception error)
            {
                RollbackAfterError(error, rootId);
                throw;
            }

            return new ActionResponse { Success = true, Result = "AMEPA test saved for ladle " + root.RootName };
        }

        /// <summary>
        /// Sets the state on the passed root, persists it and records a root event of type Move
        /// naming the new state and the source. The returned message is later passed to
        /// FinishHeatIfOutOfService as the finish comment.
        /// </summary>
        private string ApplyLadleState(Root root, RootState rootState, string source)
        {
            root.RootStateId = rootState.RootStateId;
            root.Update();
            string message = $"Root {root.RootName} Changed Status to {rootState.RootStateName} by {source} ";
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Move, message, "");
            return message;
        }

        /// <summary>
        /// Sets the finished time of the heat that was in the ladle to now, but only when there is
        /// a heat and the ladle's state is one of the six out-of-service states listed.
        /// root.RootStateId is read with .Value, so it must have a value here.
        /// </summary>
        private void FinishHeatIfOutOfService(Heat heat, Root root, string message, string source)
        {
            var outOfServiceStates = new HashSet<RootStateEnum>
            {
                RootStateEnum.OOSComplete,
                RootStateEnum.OOSCompleteComplete,
                RootStateEnum.OOSDrain,
                RootStateEnum.OOSOther,
                RootStateEnum.OOSSlagLine,
                RootStateEnum.OutOfService
            };

            if (heat != null && outOfServiceStates.Contains((RootStateEnum)root.RootStateId.Value))
            {
                _heatDal.UpdateFinishedTime(heat.HeatId, DateTime.UtcNow, message, source);
            }
        }

        /// <summary>
        /// Performs the location change and returns null on success; any non-null response stops
        /// the caller. Checks run in this order: root exists, root is a ladle, location exists,
        /// slide gate restriction, already at the target. The last returns Success = true but
        /// non-null, so callers treat it as a stop rather than a move.
        /// </summary>
        private ActionResponse MoveLadle(int rootId, int locationId, string source)
        {

            Root root = SYTENEX.REF.Models.Root.SelectMany(_db, $"RootId={rootId}").FirstOrDefault();
            Location newlocation = Location.SelectMany(_db, $"LocationId={locationId}").FirstOrDefault();
            // The current occupant of the target is read up front and is bumped only if the move
            // goes ahead.
            Root fromRoot = Root.SelectMany(_db, $"LocationId={locationId}").FirstOrDefault();
            Heat heatInLadle = Helpers.GetHeatInLadle(_db, rootId);
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = "Root not found " };
            }
            if (root.RootTypeId != (int)RootTypeEnum.Ladle)
            {
                return new ActionResponse { Success = false, Result = "Root " + root.RootName + " is not a Ladle" };
            }
            if (newlocation == null)
            {
                return new ActionResponse { Success = false, Result = "location not found " };
            }

            // Check if ladle has the slide gate left open for preheat
            var ladleComponentsRow = vLadleWOComponents.SelectMany(_db, $"RootId={rootId}").FirstOrDefault();
            // When the ladle's view row has SlideGateLeftOpenForPreheat equal to 1, a fixed set of
            // target location IDs is refused; with no view row the check is skipped.
            if (ladleComponentsRow != null && ladleComponentsRow.SlideGateLeftOpenForPreheat == 1)
            {
                int[] unsupportedLocations = { 8, 7, 48, 44, 10, 11, 9, 330, 331 };
                if (unsupportedLocations.Contains(locationId))
                {
                    return new ActionResponse { Success = false, Result = $"Cannot move ladle {root.RootName} with open slide gate to target location" };
                }
            }

            // This check comes before the occupant handling, so once it is passed the occupant
            // found above can only be another root.
            if (root.LocationId == newlocation.LocationId)
            {
                return new ActionResponse { Success = true, Result = $"Root {root.RootName} already in Location {newlocation.LocationName} " };
            }

            // An occupied target bumps the occupant to the location GetAvailableLocationInQueue
            // returns for ladles; with none available the move is refused before anything is
            // written. The bump event is written on the moving ladle's record, and its text names
            // the bumped root.
            if (fromRoot != null)
            {
                Location tolocation = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);

                if (fromRoot != null && tolocation == null)
                {
                    return new ActionResponse { Success = false, Result = $"Location {newlocation.LocationName} Taken by {fromRoot.RootName} and not Queue left" };
                }
                fromRoot.LocationId = tolocation.LocationId;
                fromRoot.Update();
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Bump, $" Root {fromRoot.RootName} bumped from {newlocation.LocationName} to {tolocation.LocationName} by {root.RootName} ");
                _log.LogInformation($" Root {fromRoot.RootName} bumped from {newlocation.LocationName} to {tolocation.LocationName} by {root.RootName} ");
            }
            // The ladle itself is moved only after any occupant has been moved off the target.
            root.LocationId = newlocation.LocationId;
            root.Update();

            //Clear TemporaryHeatId when Ladle moves into a Location
            if (newlocation.TemporaryHeatId != null)
            {
                // The extra log line is written only for an empty ladle; the TemporaryHeatId is
                // cleared either way.
                if (heatInLadle == null)
                    _log.LogInformation($" Root {root.RootName} arrived to Location {newlocation.LocationName} that has a TemporaryHeatId ");
                newlocation.TemporaryHeatId = null;
                newlocation.Update();
                _log.LogInformation(" Location " + newlocation.LocationName + " TemporaryHeatId cleared");
            }

            // The move is logged as a root event; when the ladle carries a heat, the same text is
            // also written as a Moved heat event so the heat's history shows the move.
            if (heatInLadle == null)
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Move, $" Root {root.RootName} moved to {newlocation.LocationName} by {source} ");
                _log.LogInformation($" Root {root.RootName} moved to {newlocation.LocationName} by {source} ");
            }
            else
            {
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Move, $" Ladle {root.RootName} with Heat {heatInLadle.HeatName} moved to {newlocation.LocationName} by {source} ");
                Helpers.LogHeatEvent(_db, heatInLadle, HeatEventTypeEnum.Moved, $" Ladle {root.RootName} with Heat {heatInLadle.HeatName} moved to {newlocation.LocationName} by {source} ");
                _log.LogInformation($" Root {root.RootName} with Heat {heatInLadle.HeatName} moved to {newlocation.LocationName} by {source} ");
            }

            // Null is the success signal that ChangeLadleLocation and
            // ChangeLadleStatusWithAmepaTest test for.
            return null;
        }

        /// <summary>
        /// Creates or reuses, through CreateOrFirstTGI, a turnaround task group instance when the
        /// root's type ID and the location's type ID are both 2 and a task group named Ladle
        /// Turnaround exists. Result then carries the instance ID and root ID; in every other case
        /// Success is true and Result is null.
        /// </summary>
        private ActionResponse CreateTurnaroundAtServiceLocation(int rootId, int locationId)
        {
            Root root = Root.SelectOne(_db, rootId);
            Location location = Location.SelectOne(_db, locationId);
            if (root.RootTypeId == 2 && location.LocationTypeId == 2)
            {
                TaskGroup taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupName='Ladle Turnaround'").FirstOrDefault();
                if (taskGroup != null)
                {
                    var tastGroupInstanceId = _tgiDAL.CreateOrFirstTGI(taskGroup.TaskGroupId, root.RootId, location.LocationId, DateTime.UtcNow).Result;
                    var turnaroundData = new { taskGroupInstanceId = tastGroupInstanceId, rootId = rootId };
                    return new ActionResponse { Success = true, Result = turnaroundData };
                }
            }
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Applies a status form to a ladle: optional move, optional state, comment fields, heat
        /// ladle times and ladle assignment, plus an AMEPA test when the move or the return to
        /// service needs one. All AMEPA checks and validation run before any heat or ladle change;
        /// the AMEPA case runs inside one transaction, the other case moves and updates without
        /// one.
        /// </summary>
        public ActionResponse ChangeLadleCurrentStatus(ChangeRootStatusForm model, AmepaTestForm amepaTest, string source)
        {
            Location newlocation;
            Root root;
            Heat heatInLadle;
            RootState rootState;
            bool isStringBased = false;
            // A non-null stateName selects name-based lookups; otherwise the numeric IDs are used,
            // with a missing ID turned into 0. The heat is looked up by name in both modes.
            if (model.stateName != null)
            {
                newlocation = Location.SelectMany(_db, "LocationName = '" + EscapeSql(model.locationName) + "'")
                    .FirstOrDefault();
                root = Root.SelectMany(_db, "RootName = '" + EscapeSql(model.rootName) + "' ").FirstOrDefault();
                heatInLadle = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(model.heatName) + "' ")
                    .FirstOrDefault();
                rootState = RootState.SelectMany(_db, "RootStateName = '" + EscapeSql(model.stateName) + "'")
                    .FirstOrDefault();
                isStringBased = true;
            }
            else
            {
                newlocation = Location.SelectOne(_db, model.locationId.GetValueOrDefault());
                root = Root.SelectOne(_db, model.rootId.GetValueOrDefault());
                heatInLadle = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(model.heatName) + "' ")
                    .FirstOrDefault();
                rootState = RootState.SelectOne(_db, model.rootStateId.GetValueOrDefault());
                isStringBased = false;
            }

            // With no ladle found, only a name-based request with a known heat and a known
            // location does work, by moving the orphan heat. A name-based request with a known
            // heat but no location succeeds without changes, and every other case fails.
            if (root == null)
            {
                if(heatInLadle == null)
                {
                    ActionResponse response = new ActionResponse
                    {
                        Success = false,
                        Result =
                            " Heat and Root were not found. RootName " + model.rootName + " | heat " + model.heatName
                    };
                    return response;
                }
                else
                {
                    if (isStringBased)
                    {
                        if (newlocation != null)
                        {
                            _heatDal.UpdateOrphanHeatLocation(
                                    heatInLadle.HeatId, //heatId
                                    newlocation.LocationId, //LocationId
                                    source //source
                                );
                            return new ActionResponse { Success = true, Result = " Heat " + heatInLadle.HeatName + " moved to " + newlocation.LocationName };
                        }

                        return new ActionResponse { Success = true, Result = $" Nothing to do with Heat {model.heatName} (Root {model.rootId} - {model.rootName})" };
                    }
                    else
                    {
                        ActionResponse response = new ActionResponse
                        {
                            Success = false,
                            Result =
                                " Heat and Root were not found. RootName " + model.rootName + " | heat " + model.heatName
                        };
                        return response;
                    }
                }
            }

            // isMoving is true only when a location was found and differs from the current one;
            // MoveRequiresTest is asked even when the ladle is already there.
            bool isMoving = newlocation != null && root.LocationId != newlocation.LocationId;
            bool moveRequiresTest = newlocation != null && LadleAmepaRule.MoveRequiresTest(_db, root, newlocation.LocationId);
            if (moveRequiresTest && rootState?.RootStateId == (int)RootStateEnum.InService)
            {
                return InServiceAtLg4Rejection(root, newlocation);
            }

            // The stage is LG4 for a test-requiring move, otherwise ReturnToService when the state
            // change needs a test. For example, a state-only change with a skipped test that needs
            // ReturnToService gets AMEPA_TEST_REQUIRED, while the same skip on an LG4 move is
            // allowed and becomes a pending test.
            string amepaStage = null;
            if (moveRequiresTest)
            {
                amepaStage = "LG4";
            }
            else if (LadleAmepaRule.ReturnToServiceRequiresTest(_db, root, rootState))
            {
                amepaStage = "ReturnToService";
            }

            if (amepaStage != null)
            {
                if (LadleAmepaRule.IsSkipped(amepaTest) && amepaStage != "LG4")
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = "AMEPA_TEST_REQUIRED: The return-to-service test cannot be skipped."
                    };
                }

                // Validate before any heat or ladle change
                if (!LadleAmepaRule.IsSkipped(amepaTest))
                {
                    ActionResponse invalidTestResponse = LadleAmepaRule.ValidateTest(_db, amepaTest);
                    if (invalidTestResponse != null) return invalidTestResponse;
                }
            }

            // In name-based requests, ladle open time, close time and open type are filled only
            // when the heat has none yet, so existing values are not overwritten here. These
            // updates send fixed user and source strings instead of the caller's source.
            if (isStringBased)
            {
                if (heatInLadle != null)
                {
                    //Changing the Ladle open time

                    if (heatInLadle.LadleOpenTime == null && model.LadleOpenTime != null) //open time not set originally
                    {
                        if (heatInLadle.LadleOpenTime != model.LadleOpenTime)
                            _heatDal.UpdateLadleOpen(
                                heatInLadle.HeatId, //heatId
                                "CAS2", //userName
                                model.LadleOpenTime, //openTime
                                "", //comment
                                "V1 RootStatus" //source
                            );
                    }


                    //Changing the Ladle Close time
                    if (heatInLadle.LadleCloseTime == null && model.LadleCloseTime != null) //close time not set originally
                    {
                        if (heatInLadle.LadleCloseTime != model.LadleCloseTime)
                            _heatDal.UpdateLadleClose(
                                heatInLadle.HeatId, //heatId
                                "CAS2", //userName
                                model.LadleCloseTime, //closeTime
                                "", //comment
                                "V1 RootStatus" //source
                            );
                    }


                    //Changing the Ladle open type
                    if (heatInLadle.LadleOpenTypeId == null)
                    {
                        // FreeOpen maps Yes to 1, Slow to 2 and any other non-null text to 0; a
                        // null FreeOpen leaves the open type unset.
                        if (model.FreeOpen != null)
                            _heatDal.UpdateLadleOpenType(
                                heatInLadle.HeatId, //heatId
                                model.FreeOpen == "Yes" ? 1 : (model.FreeOpen == "Slow" ? 2 : 0), //openTypeId
                                "", //comment
                                "V1 RootStatus" //source
                            );
                    }
                }
            }

            // A heat that points at another ladle is reassigned to this ladle only while it is in
            // the LMF, CAS or SGPD state; in other states its assignment is left as is.
            if (heatInLadle != null)
            {
                if (root.RootId != heatInLadle.LadleId)
                {
                    if (heatInLadle.HeatStateId == (int)HeatStateEnum.LMF ||
                        heatInLadle.HeatStateId == (int)HeatStateEnum.CAS ||
                        heatInLadle.HeatStateId == (int)HeatStateEnum.SGPD)
                    {
                        _heatDal.UpdateLadleAssignment(heatInLadle.HeatId, root.RootId, source);
                    }
                }
            }

            string stateMessage;

            // The transactional path moves only when isMoving, so a form naming the current
            // location does not reach MoveLadle's already-at-target response. A non-null response
            // is a rejection and is returned; otherwise root is replaced by the copy reloaded
            // inside the transaction.
            if (amepaStage != null)
            {
                int? destinationId = isMoving ? newlocation.LocationId : (int?)null;
                ActionResponse moveResponse = ChangeLadleStatusWithAmepaTest(root.RootId, destinationId, amepaStage,
                    rootState, model, amepaTest, source, out stateMessage, out root);
                if (moveResponse != null)
                {
                    return moveResponse;
                }
            }

            else
            {
                if (newlocation != null)
                {
                    //NOTE:  If we have to move both the Root and any heat/ladle status modifications in that step,
                    //       we could run into an issue where the location change happens successfully and then some
                    //       status updating step screws up. This would return an error to the UI but the root has
                    //       actually been moved to a different location. I'm not sure how to avoid this other than
                    //       to check all the steps to see if they would succeed before moving anything or if the UI
                    //       may have to re-pull the state of the Ladle/Heat in the window next time the location
                    //       selector is opened to move it again.

                    ChangeLadleLocation(root.RootId, newlocation.LocationId, source);
                    // The root is reloaded so ApplyStatusChanges works on the location the move
                    // stored rather than the copy read at the start. The response of
                    // ChangeLadleLocation is discarded, so the status changes run even when the
                    // move was refused.
                    root = Root.SelectOne(_db, root.RootId);

                }

                stateMessage = ApplyStatusChanges(root, rootState, model, source);
            }

            // stateMessage is non-null only when a ladle state was applied, so heat finishing
            // follows a state change; the heat checked is the one found by name at the start.
            if (stateMessage != null)
            {
                FinishHeatIfOutOfService(heatInLadle, root, stateMessage, source);
            }

            // The transactional path calls MoveLadle directly, which creates no turnaround, so one
            // is created here after the commit; the other path already got one through
            // ChangeLadleLocation.
            if (amepaStage != null && isMoving) //Create Turnaround at service locations
            {
                CreateTurnaroundAtServiceLocation(root.RootId, newlocation.LocationId);
            }

            return new ActionResponse { Success = true, Result = "State updated" };
        }

        /// <summary>
        /// Runs the move, the status changes and the AMEPA row between BeginTransaction and
        /// CommitTransaction and returns null after the commit. A null locationId means no move and
        /// no location check. On a MoveLadle rejection it rolls back and returns that response with
        /// root left null; on any exception it rolls back and rethrows.
        /// </summary>
        private ActionResponse ChangeLadleStatusWithAmepaTest(int rootId, int? locationId, string stage,
            RootState rootState, ChangeRootStatusForm model, AmepaTestForm amepaTest, string source,
            out string stateMessage, out Root root)
        {
            stateMessage = null;
            root = null;
            if (!_db.BeginTransaction())
                return new ActionResponse { Success = false, Result = "Could not start the transaction" };

            try
            {
                if (locationId.HasValue)
                {
                    ActionResponse rejection = MoveLadle(rootId, locationId.Value, source);
                    if (rejection != null)
                    {
                        _db.RollbackTransaction();
                        return rejection;
                    }
                }

                root = Root.SelectOne(_db, rootId);
                if (locationId.HasValue && root.LocationId != locationId)
                {
                    throw new InvalidOperationException("Failed to move ladle " + root.RootName);
                }

                stateMessage = ApplyStatusChanges(root, rootState, model, source);
                // A skipped test becomes a pending row; otherwise the test is stored with the
                // stage chosen by the caller, LG4 or ReturnToService.
                if (LadleAmepaRule.IsSkipped(amepaTest))
                {
                    InsertPendingAmepaTest(rootId, source);
                }
                else
                {
                    InsertAmepaTest(rootId, stage, amepaTest, source);
                }
                _db.CommitTransaction();
                return null;
            }
            catch (Exception error)
            {
                RollbackAfterError(error, rootId);
                throw;
            }
        }

        /// <summary>
        /// Writes the form's state and comment fields onto the root and returns the state change
        /// message, or null when no ladle-type state was given. Each changed text or flag field
        /// gets its own ChangeState event with the new value, and the final Update persists them
        /// together.
        /// </summary>
        private string ApplyStatusChanges(Root root, RootState rootState, ChangeRootStatusForm model, string source)
        {
            string message = null;

            if (rootState != null && rootState.RootTypeId == (int)RootTypeEnum.Ladle)
            {
                message = ApplyLadleState(root, rootState, source);

                // The slide gate flag lives in a separate LadleStatus row keyed by LadleId and is
                // touched only when a ladle state was given: an existing row is updated only when
                // the flag differs, and a missing row is created. A null flag in the form is
                // stored as the type's default value.
                LadleStatus ladleStatus = LadleStatus.SelectMany(_db, $"LadleId = {root.RootId}").FirstOrDefault();

                if (ladleStatus != null)
                {
                    if (ladleStatus.SlideGateLeftOpenForPreheat != model.slideGateLeftOpenForPreheat)
                    {
                        ladleStatus.SlideGateLeftOpenForPreheat = model.slideGateLeftOpenForPreheat.GetValueOrDefault();
                        ladleStatus.Update(_db, $"WHERE LadleId = {root.RootId}");
                    }
                }
                else
                {
                    LadleStatus ls = new LadleStatus
                    {
                        LadleId = root.RootId,
                        SlideGateLeftOpenForPreheat = model.slideGateLeftOpenForPreheat.GetValueOrDefault()
                    };
                    ls.Insert(_db);
                }
                
            }

            // Comparisons are exact, so a null field in the form replaces a stored value and is
            // logged as a change.
            if (root.SupervisorInstructions != model.supervisorInstructions)
            {
                root.SupervisorInstructions = model.supervisorInstructions;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Supervisor Instructions [" + root.SupervisorInstructions + "] changed by " + source, "");
            }

            if (root.StateComments != model.stateComments)
            {
                root.StateComments = model.stateComments;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "State Comments [" + root.StateComments + "] changed by " + source, "");
            }

            if (root.WorkerComments != model.operatorComments)
            {
                root.WorkerComments = model.operatorComments;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Worker Comments [" + root.WorkerComments + "] changed by " + source, "");
            }

            if (root.NeedsAttention != model.needsAttention)
            {
                root.NeedsAttention = model.needsAttention;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, $"Needs Attention [{root.NeedsAttention}] changed by {source}", "");
            }

            if (root.AttentionComments != model.attentionComments)
            {
                root.AttentionComments = model.attentionComments;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Attention Comments [" + root.AttentionComments + "] changed by " + source, "");
            }

            // A single Update persists the comment fields; ApplyLadleState has already saved the
            // state on its own.
            root.Update();
            return message;
        }


        /// <summary>
        /// Handles a depart message in which heat and location must both exist by name. Only when
        /// the ladle was opened and the location name contains CAS in any letter case does it close
        /// the ladle if still open and move the heat to an available ladle queue location; the
        /// response is the same Success text whether or not anything changed.
        /// </summary>
        public ActionResponse XMLDepartHeat(string heatName, string locationName, string source)
        {
            Heat heat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "Heat " + heatName + " does not exist" };
            }

            Location location = Location.SelectMany(_db, "LocationName='" + EscapeSql(locationName) + "'").FirstOrDefault();
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = "LocationName " + locationName + " does not exist" };
            }

            if (heat.LadleOpenTime != null && locationName.ToUpper().Contains("CAS"))
            {
                Location casQueue = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);
                if (heat.LadleCloseTime == null)
                {
                    _heatDal.XMLUpdateLadleClose(heat.HeatName, location.LocationName, DateTime.UtcNow, "Heat Closed by depart from caster", "XMLDepartHeat");
                }

                if (casQueue != null)
                {
                    // The outcome of this move is discarded, and it is sent with the fixed source
                    // XML rather than the caller's source.
                    XMLChangeHeatLocation(heatName, casQueue.LocationName, "XML");
                }
            }

            return new ActionResponse { Success = true, Result = "Depart does not move roots or heats" };
        }

        /// <summary>
        /// Moves a heat by name to a location by name and refuses a heat in the TD state. A
        /// location whose name starts with LMF is also recorded on the heat. A heat with a ladle
        /// moves that ladle; a heat without one is moved on its own through
        /// UpdateOrphanHeatLocation.
        /// </summary>
        public ActionResponse XMLChangeHeatLocation(string heatName, string locationName, string source)
        {
            Location location = Location.SelectMany(_db, "LocationName='" + EscapeSql(locationName) + "'").FirstOrDefault();
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = "LocationName " + locationName + " does not exist" };
            }

            Heat heat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "Heat " + heatName + " does not exist" };
            }

            // The heat's LadleId is matched against RootId; no match means the heat is treated as
            // having no ladle.
            Root root = Root.SelectMany(_db, $"RootId='{heat.LadleId}'").FirstOrDefault();

            if (heat.HeatStateId == (int)HeatStateEnum.TD)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Heat {heatName} can not be moved because is in state {(HeatStateEnum)heat.HeatStateId}"
                };
            }
            
            // The LMF name is saved before the ladle move, so it stays even if the move is then
            // refused.
            if (location.LocationName.StartsWith("LMF") && heat != null)
            {
                heat.LMFName = location.LocationName;
                heat.Update();
            }

            if (root != null)
            {
                // The test requirement is evaluated before the move, while the ladle is still at
                // its old location. An XML message carries no test, so a pending test is inserted,
                // and only when the reload shows the ladle really is at the target.
                bool moveRequiresTest = LadleAmepaRule.MoveRequiresTest(_db, root, location.LocationId);
                ActionResponse moveResponse = ChangeLadleLocation(root.RootId, location.LocationId, source);
                if (moveRequiresTest)
                {
                    int? locationIdAfterMove = Root.SelectOne(_db, root.RootId).LocationId;
                    if (locationIdAfterMove == location.LocationId)
                    {
                        InsertPendingAmepaTest(root.RootId, source);
                    }
                }
                return moveResponse;
            }
            else
            {
                return _heatDal.UpdateOrphanHeatLocation(
                    heat.HeatId, //heatId
                    location.LocationId, //LocationId
                    source //source
                );

            }
        }
        
        /// <summary>
        /// Assigns a heat to a ladle by name. The ladle must exist as a ladle-type root, and the
        /// heat must exist and not be in the TD state. A heat already in this ladle succeeds with a
        /// null Result and a heat in another ladle is refused, so only a heat with no matching
        /// ladle root is assigned here.
        /// </summary>
        public ActionResponse XMLChangeLadleAssignment(string heatName, string ladleName, string source)
        {
            Root root = Root.SelectMany(_db, $"RootName='{EscapeSql(ladleName)}' and RootTypeId={(int)RootTypeEnum.Ladle}")
                .FirstOrDefault();
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = "RootName " + ladleName + " does not exist" };
            }

            Heat heat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(heatName) + "'").FirstOrDefault();
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = "Heat " + heatName + " does not exist" };
            }

            Root root2 = Root.SelectMany(_db, $"RootId='{heat.LadleId}'").FirstOrDefault();
            if (heat.HeatStateId == (int)HeatStateEnum.TD)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Heat {heatName} can not be changed because is in state {(HeatStateEnum)heat.HeatStateId}"
                };
            }

            if (root2 != null)
            {
                if (root2.RootId == root.RootId)
                {
                    return new ActionResponse { Success = true, Result = null};
                }
                else
                {
                    return new ActionResponse
                    {
                        Success = false, Result =
                            $"Heat {heatName} can not be moved to {root.RootName} because it already has a ladle {root2.RootName}"
                    };
                }
            }

            return _heatDal.UpdateLadleAssignment(
                heat.HeatId, //heatId
                root.RootId, //Ladle Id
                source //source
            );
        }

        /// <summary>
        /// Returns campaigns of one component type on one ladle that overlap the date window, which
        /// defaults as in GetTGIsForRoot. A campaign counts if it was installed by the window's end
        /// and is still installed or was removed at or after the window's start; for example, one
        /// installed before the window and removed inside it is included.
        /// </summary>
        public List<vLadleCampaign> GetComponentCampaigns(int rootId, int componentTypeId, DateRangeParams dateRangeParams)
        {
            System.DateTime fromDate;
            bool validFrom = System.DateTime.TryParse(dateRangeParams.from, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out fromDate);
            System.DateTime toDate;
            bool validTo = System.DateTime.TryParse(dateRangeParams.to, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out toDate);
            System.DateTime toEffective = validTo ? toDate : System.DateTime.UtcNow;
            System.DateTime fromEffective = validFrom ? fromDate : toEffective.AddDays(-90);

            string timeFilter = $" AND InstallTime <= '{toEffective.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}'" +
                                $" AND (RemoveTime IS NULL OR RemoveTime >= '{fromEffective.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}')";

            var campaign = vLadleCampaign.SelectMany(_db, $"RootId={rootId} and componentTypeId={componentTypeId} {timeFilter}", "InstallTime desc");
            return campaign;
        }

        /// <summary>
        /// Builds an IN list of every ladle-type root ID, joined with spaced commas such as RootId
        /// in (3 , 7 , 9), and reads their campaigns newest install first.
        /// </summary>
        public List<vLadleCampaign> GetCampaigns()
        {
            var  ladleIds = Root.SelectMany(_db, $"RootTypeId={(int)RootTypeEnum.Ladle}").ConvertAll(root => root.RootId);

            var campaigns = vLadleCampaign.SelectMany(_db, "RootId in (" + string.Join(" , ", ladleIds.ToArray()) + ")", "InstallTime desc", 100);
            return campaigns;
        }

        /// <summary>
        /// Returns null rather than throwing when the view has no row for the ID.
        /// </summary>
        public LadleDTO GetLadleById(int rootId)
        {
            var ladle = vLadle.SelectMany(_db, $"RootId={rootId}").FirstOrDefault();

            if (ladle == null)
            {
                return null;
            }

            return new LadleDTO(ladle);
        }

        /// <summary>
        /// First throws when no ladle has this id. A ladle at a location that is not among the
        /// active locations is shown without one.
        /// </summary>
        public LadleDTO GetLadleWithComponents(int ladleId)
        {
            var vLocations = vLadleLocation.SelectManyDictionary(_db, "IsActive=1", "", 0);
            var currentHeats = _heatDal.GetCurrentHeats();

            var  ladle = vLadle.SelectMany(_db, $"RootId = {ladleId}", "").ConvertAll (ladle =>
                {
                    LadleDTO ladleDTO = new LadleDTO(ladle);
                    if (ladle.LocationId.HasValue && vLocations.ContainsKey(ladle.LocationId.Value))
                    {
                        ladleDTO.Location = vLocations[ladle.LocationId.Value];
                    }

                    // CurrentHeat is the first current heat whose LadleId is this ladle, or null
                    // when there is none.
                    ladleDTO.CurrentHeat = currentHeats.Values.FirstOrDefault(z => z.LadleId == ladle.RootId);
                    return ladleDTO;
                })
                .First();

            return ladle;
        }

        /// <summary>
        /// Same mapping as GetLadleWithComponents for every row of vLadle with no filter; locations
        /// and current heats are read once and shared across all ladles.
        /// </summary>
        public List<LadleDTO> GetLadlesWithComponents()
        {

            var vLocations = vLadleLocation.SelectManyDictionary(_db, "IsActive=1", "", 0);
            var currentHeats = _heatDal.GetCurrentHeats();


            var ladles = vLadle.SelectMany(_db, "", "").ConvertAll(ladle =>
            {
                LadleDTO ladleDTO = new LadleDTO(ladle);
                if (ladle.LocationId.HasValue && vLocations.ContainsKey(ladle.LocationId.Value))
                {
                    ladleDTO.Location = vLocations[ladle.LocationId.Value];
                }

                ladleDTO.CurrentHeat = currentHeats.Values.FirstOrDefault(z => z.LadleId == ladle.RootId);

                return ladleDTO;
            });

            return ladles;
        }

        /// <summary>
        /// Same mapping, but read from the view without components and limited to rows with
        /// IsActive = 1.
        /// </summary>
        public List<LadleDTO> GetLadles()
        {
            var vLocations = vLadleLocation.SelectManyDictionary(_db, "IsActive=1", "", 0);
            var currentHeats = _heatDal.GetCurrentHeats();

            var ladles = vLadleWOComponents.SelectMany(_db, "IsActive = 1", "").ConvertAll(ladle =>
            {
                LadleDTO ladleDTO = new LadleDTO(ladle);
                if (ladle.LocationId.HasValue && vLocations.ContainsKey(ladle.LocationId.Value))
                {
                    ladleDTO.Location = vLocations[ladle.LocationId.Value];
                }

                ladleDTO.CurrentHeat = currentHeats.Values.FirstOrDefault(z => z.LadleId == ladle.RootId);

                return ladleDTO;
            });

            return ladles;
        }

        /// <summary>
        /// Returns the first row of the configuration procedure, or null when it returns none.
        /// </summary>
        public LadleTapTempAlertConfigurationDTO GetTapTempAlertConfiguration()
        {
            DataTable table = _db.ExecuteStoredProcedure("REF.GetLadleTapTempAlertConfiguration", new List<Parameter>());
            if (table.Rows.Count == 0)
            {
                return null;
            }

            return MapTapTempAlertConfiguration(table.Rows[0]);
        }

        /// <summary>
        /// Passes the whole configuration to the update procedure, sending NULL for missing
        /// notification emails. If the procedure returns no row, the configuration is read back
        /// with a second call so the caller still gets the stored values.
        /// </summary>
        public LadleTapTempAlertConfigurationDTO UpdateTapTempAlertConfiguration(UpdateLadleTapTempAlertConfigurationDTO model, string source)
        {
            List<Parameter> parameters = new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "Threshold", value = model.Threshold },
                new Parameter { InputDirection = true, Name = "IsActive", value = model.IsActive },
                new Parameter { InputDirection = true, Name = "SendEmailNotifications", value = model.SendEmailNotifications },
                new Parameter { InputDirection = true, Name = "NotificationEmails", value = model.NotificationEmails ?? (object)DBNull.Value },
                new Parameter { InputDirection = true, Name = "OperatorRequired", value = model.OperatorRequired },
                new Parameter { InputDirection = true, Name = "CommentsEnabled", value = model.CommentsEnabled },
                new Parameter { InputDirection = true, Name = "Source", value = source }
            };

            DataTable table = _db.ExecuteStoredProcedure("REF.UpdateLadleTapTempAlertConfiguration", parameters);
            if (table.Rows.Count == 0)
            {
                return GetTapTempAlertConfiguration();
            }

            return MapTapTempAlertConfiguration(table.Rows[0]);
        }

        /// <summary>
        /// OperatorRequired and CommentsEnabled default to true when their column is absent from
        /// the result or NULL, so a result set without those columns still maps. NULL emails,
        /// timestamp and updater map to null.
        /// </summary>
        private static LadleTapTempAlertConfigurationDTO MapTapTempAlertConfiguration(DataRow row)
        {
            return new LadleTapTempAlertConfigurationDTO
            {
                LadleTapTempAlertConfigurationId = Convert.ToInt32(row["LadleTapTempAlertConfigurationId"]),
                AlertCode = row["AlertCode"].ToString(),
                Threshold = Convert.ToDecimal(row["Threshold"]),
                IsActive = Convert.ToBoolean(row["IsActive"]),
                SendEmailNotifications = Convert.ToBoolean(row["SendEmailNotifications"]),
                NotificationEmails = row["NotificationEmails"] == DBNull.Value ? null : row["NotificationEmails"].ToString(),
                OperatorRequired = row.Table.Columns.Contains("OperatorRequired") && row["OperatorRequired"] != DBNull.Value ? Convert.ToBoolean(row["OperatorRequired"]) : true,
                CommentsEnabled = row.Table.Columns.Contains("CommentsEnabled") && row["CommentsEnabled"] != DBNull.Value ? Convert.ToBoolean(row["CommentsEnabled"]) : true,
                UpdateTimestamp = row["UpdateTimestamp"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["UpdateTimestamp"]),
                UpdatedBy = row["UpdatedBy"] == DBNull.Value ? null : row["UpdatedBy"].ToString()
            };
        }

        /// <summary>
        /// Runs the sync procedure before the select, then returns active alerts, oldest trigger
        /// first. The operator and comment flags come from the configuration, read once for all
        /// rows, and default to true when there is none. The inner join drops alerts whose RootId
        /// has no Root row.
        /// </summary>
        public List<LadleTapTempAlertDTO> GetTapTempAlerts()
        {
            _db.ExecuteStoredProcedure("REF.SyncLadleTapTempAlerts", new List<Parameter>());
            LadleTapTempAlertConfigurationDTO configuration = GetTapTempAlertConfiguration();
            DataTable table = _db.ExecuteSelect(@"
                SELECT a.HeatId, a.RootId, r.RootName, a.HeatName, a.TapTemperature, a.Threshold, a.TapStartTime, a.FirstTriggeredAt
                FROM REF.LadleTapTempAlert a
                INNER JOIN REF.Root r ON r.RootId = a.RootId
                WHERE a.IsActive = 1
                ORDER BY a.FirstTriggeredAt");

            var results = new List<LadleTapTempAlertDTO>();
            foreach (DataRow row in table.Rows)
            {
                results.Add(new LadleTapTempAlertDTO
                {
                    HeatId = Convert.ToInt32(row["HeatId"]),
                    RootId = Convert.ToInt32(row["RootId"]),
                    RootName = row["RootName"] == DBNull.Value ? null : row["RootName"].ToString(),
                    HeatName = row["HeatName"] == DBNull.Value ? null : row["HeatName"].ToString(),
                    TapTemperature = Convert.ToDecimal(row["TapTemperature"]),
                    Threshold = Convert.ToDecimal(row["Threshold"]),
                    TapStartTime = row["TapStartTime"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["TapStartTime"]),
                    FirstTriggeredAt = Convert.ToDateTime(row["FirstTriggeredAt"]),
                    OperatorRequired = configuration?.OperatorRequired ?? true,
                    CommentsEnabled = configuration?.CommentsEnabled ?? true
                });
            }

            return results;
        }

        /// <summary>
        /// Rejects a null or empty alert list. An operator ID is required when the configuration
        /// requires one or no configuration exists, so only an explicit false makes it optional.
        /// </summary>
        public ActionResponse AcknowledgeTapTempAlerts(AcknowledgeLadleTapTempAlertsDTO model, string source)
        {
            if (model?.Alerts == null || model.Alerts.Count == 0)
            {
                return new ActionResponse { Success = false, Result = "No alerts were provided." };
            }

            var configuration = GetTapTempAlertConfiguration();
            if (configuration?.OperatorRequired == true || configuration == null)
            {
                if (!model.OperatorWorkerId.HasValue)
                {
                    return new ActionResponse { Success = false, Result = "Operator is required to acknowledge this alert." };
                }
            }

            // Only the heat IDs are sent, as a JSON array; for example, alerts for heats 5 and 9
            // become [{"heatId":5},{"heatId":9}]. A missing operator is sent as NULL and missing
            // comments as an empty string.
            List<Parameter> parameters = new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "AlertsJson", value = JsonConvert.SerializeObject(model.Alerts.Select(x => new { heatId = x.HeatId })) },
                new Parameter { InputDirection = true, Name = "OperatorWorkerId", value = model.OperatorWorkerId ?? (object)DBNull.Value },
                new Parameter { InputDirection = true, Name = "Comments", value = model.Comments ?? string.Empty },
                new Parameter { InputDirection = true, Name = "Source", value = source }
            };

            // The procedure's result is not inspected; success is reported once the call returns
            // without throwing.
            _db.ExecuteStoredProcedure("REF.AcknowledgeLadleTapTempAlerts", parameters);
            return new ActionResponse { Success = true, Result = "Success" };
        }

    }
}
