/*
 * Manages task group instances (TGIs) and their tasks over one database connection, which the
 * constructor opens from the "REF" connection string and Dispose closes. The two public create
 * methods, one taking ids and one taking names, resolve the task group, root and location. Both
 * then call CreateOrFirstTGIInternal, which picks the latest source event of the root at or before
 * the timestamp, reuses or inserts the TGI for that root, task group and source event, and
 * finishes an open heat. CreateTgiOrFirstForSequence does the same keyed by a sequence, creating
 * the source event when missing. Task group changes are previewed with SQL queries and applied by
 * a stored procedure, while ChangeAll and DeleteEntireTgi hand per-task work to a caller-supplied
 * TaskDAL.
 */
using CommonLibrary.CommonModels;
using CommonLibrary.Database;
using CommonLibrary.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;
using SYTENEX.REF.DTOModels;
using System.Data;

namespace SYTENEX.REF.Services
{
    public class TaskGroupInstanceDAL : IDisposable
    {
        /// <summary>
        /// Connection owned by this instance and shared by every method, except
        /// CreateTgiOrFirstForSequence when it is given its own database.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<TaskGroupInstanceDAL> _log;
        private readonly HeatDAL _heatDal;

        /// <summary>
        /// Calls made on this instance after Dispose go to the disposed connection.
        /// </summary>
        public void Dispose()
        {
            _db.Dispose();
        }
        /// <summary>
        /// The connection is opened here, so the instance is ready for queries as soon as it is
        /// built.
        /// </summary>
        public TaskGroupInstanceDAL(ILogger<TaskGroupInstanceDAL> logger, IConfiguration configuration,HeatDAL heatDal)
        {
            _db = new Database();
            _cfg = configuration;
            _heatDal = heatDal;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        /// <summary>
        /// Unfiltered read of the view, highest TaskId first, capped at 200 rows.
        /// </summary>
        public object getTaskGroupInstances()
        {
            return vTaskGroupInstance.SelectMany(_db, "", "TaskId DESC",200);
        }
        /// <summary>
        /// Metric rows are read before the existence check, so a missing TGI still costs that
        /// query. A missing TGI returns Success false with a message. Identifier is copied only
        /// when the source event exists; otherwise it keeps the DTO's value.
        /// </summary>
        public ActionResponse GetTaskGroupInstanceById(int tgiId)
        {
           var vtgiWithMetrics = vTGIWithMetrics.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}");

            var tgi = TaskGroupInstance.SelectOne(_db, tgiId);
            if (tgi == null)
            {
                return new ActionResponse { Success = false, Result = $"task group instance {tgiId} not found" };
            }
            var dto = new TaskGroupInstanceDTO(tgi, vtgiWithMetrics);

            var sourceEvent = SourceEvent.SelectOne(_db, tgi.SourceEventId);
            if(sourceEvent != null)
            {
                dto.Identifier = sourceEvent.Identifier;          
            }

            return new ActionResponse { Success = true, Result = dto };
        }

        /// <summary>
        /// Task group and root are required, but location is not checked. A missing location passes
        /// on as null, and the internal method may then take it from the heat. Result is the
        /// TGICreationResult even when it reports created false, because Success is set to true
        /// whenever both lookups succeed.
        /// </summary>
        public ActionResponse CreateOrFirstTGI(int taskGroupId,int rootId,int locationId,DateTime timestamp)
        {
           
            var taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupId = {taskGroupId}").FirstOrDefault();
            var root = Root.SelectMany(_db, $"RootId = {rootId}").FirstOrDefault();
            var location = Location.SelectOne(_db, locationId);

            if (taskGroup == null)
            {
                return new ActionResponse { Success = false, Result = $"taskgroup {taskGroupId} not found" };
            }
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"root {rootId} not found" };
            }

            var result = CreateOrFirstTGIInternal( root, taskGroup,location,timestamp);   
            return new ActionResponse { Success = true, Result = result };
        }

        // Takes names instead of IDs
        public ActionResponse CreateTGIFromNamesAndTimestamp(InsertTGIByNamesModel model)
        {
            // Look up TaskGroup by name
            var taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupName = '{model.taskGroup?.Replace("'", "''")}'").FirstOrDefault();

            // Look up Root by name
            var root = Root.SelectMany(_db, $"RootName = '{model.rootName?.Replace("'", "''")}'").FirstOrDefault();

            // Look up Location by name (optional - can be null)
            var location = Location.SelectMany(_db, $"LocationName = '{model.locationName?.Replace("'", "''")}'").FirstOrDefault();

            // Parse timestamp
            if (!DateTime.TryParse(model.timestamp, out DateTime timestamp))
            {
                // A null or unparseable timestamp, such as "abc", falls back to the current UTC
                // time instead of failing the request.
                timestamp = DateTime.UtcNow;
            }

            // Checks run only after all three lookups. A location name that matches nothing is not
            // an error and leaves location null.
            if (taskGroup == null)
            {
                return new ActionResponse { Success = false, Result = $"taskgroup {model.taskGroup} not found" };
            }
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"root {model.rootName} not found" };
            }

            var result = CreateOrFirstTGIInternal(root, taskGroup, location, timestamp);
            return new ActionResponse { Success = true, Result = result };
        }
        
        /// <summary>
        /// Uses the root's latest source event at or before the timestamp. It prefers the TGI with
        /// id currentTGI under that event and otherwise takes any TGI of the event. It returns null
        /// when that event has no TGI.
        /// </summary>
        public TaskGroupInstance GetFirstTGI(int rootId, DateTime timestamp, int currentTGI)
        {
            // First throws when the root has no source event at or before the timestamp.
            var sourceEvent = SourceEvent.SelectMany(_db, $"RootId={rootId} and [Timestamp]<='{timestamp}'", "[Timestamp] desc").First();
            var tgis = TaskGroupInstance.SelectMany(_db, $"RootId={rootId} and SourceEventId={sourceEvent.SourceEventId} and TaskGroupInstanceId={currentTGI}");
            var tgi1 = tgis.FirstOrDefault();
            if (tgi1 == null) {
                // Fallback used when currentTGI does not belong to the chosen source event.
                tgi1 = TaskGroupInstance.SelectMany(_db, $"RootId={rootId} and SourceEventId={sourceEvent.SourceEventId}").FirstOrDefault();
            }
            return tgi1;
        }

        private TGICreationResult CreateOrFirstTGIInternal(Root root, TaskGroup taskGroup, Location? location, DateTime timestamp)
        {
           // A timestamp of unspecified kind is treated as local time here. It is converted before
           // it goes into the filter and into CreationTimestamp, so both are in UTC.
           timestamp = timestamp.ToUniversalTime();
           string sourceEventWhere = $"RootId={root.RootId} and [Timestamp]<='{timestamp}'";
            // With events at 08:00 and 10:00 and a timestamp of 09:30, the descending order plus
            // FirstOrDefault picks the 08:00 event.
            var sourceEvent = SourceEvent.SelectMany(_db, sourceEventWhere, "[Timestamp] desc").FirstOrDefault();
            if (sourceEvent == null)
            {
                    // Result 0 with created false tells the caller that nothing was inserted.
                    return new TGICreationResult { created = false, message = "Can't find source event", result = 0 };
            }
            // A TGI with the same root, task group and source event is reused, so repeated calls
            // for the same moment do not insert duplicates.
            var tgi = TaskGroupInstance.SelectMany(_db, $"RootId={root.RootId} and TaskGroupId={taskGroup.TaskGroupId} and SourceEventId={sourceEvent.SourceEventId}").FirstOrDefault();
            //Check if last heat was finished and to finish it
            string message;
            bool created;
            // The source event's Identifier is matched as a heat id and the root id as the ladle
            // id, which ties the heat to this root.
            var heat = Heat.SelectMany(_db, $"HeatId={sourceEvent.Identifier} and LadleId={root.RootId}").FirstOrDefault();
            // The heat's service location is used only when the caller supplied no location.
            if (location == null && heat != null && heat.ServiceLocationId.HasValue)
            {
                location = Location.SelectOne(_db, heat.ServiceLocationId.Value);
            }
            if (tgi == null)
            {
                tgi = new TaskGroupInstance(_db);
                tgi.TaskGroupId = taskGroup.TaskGroupId;
                tgi.SourceEventId = sourceEvent.SourceEventId;
                tgi.CreationTimestamp = timestamp;
                if (location != null)
                {
                    tgi.LocationId = location.LocationId;
                }
                tgi.RootId = root.RootId;

                // The new identity is copied back so the log lines and the returned result carry
                // the real id.
                var results = tgi.Insert();
                tgi.TaskGroupInstanceId = results.Identity32.Value;

                message = $" TGI {taskGroup.TaskGroupName} created ";
                created = true;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.AddTGI, $" TGI {taskGroup.TaskGroupName} created ");

                _log.LogInformation($"TGI {tgi.TaskGroupInstanceId} Created {taskGroup.TaskGroupName} for {root.RootName} Previous Heat {heat?.HeatName} ");
            }
            else
            {
                message = $"TGI Not created for {root.RootName} because there is another TGI of the same Task Group {taskGroup.TaskGroupName} and no heat/sequences in between ";
                created = false;
                _log.LogInformation($"Found SourceEvent with RootId={root.RootId} and [Timestamp]<='{timestamp}'");
                _log.LogInformation($"TGI Not created : Already Existed TGIId={tgi.TaskGroupInstanceId} RootId={root.RootId} and TaskGroupId={taskGroup.TaskGroupId} and SourceEventId={sourceEvent.SourceEventId}");
            }

            // Runs whether the TGI was created or reused. Only a heat with no FinishedTime is
            // closed: it gets the TGI timestamp, its SortOrder is cleared, and its service
            // location is set when a location is known. An already finished heat is left
            // untouched.
            if (heat != null)
            {
                if (heat.FinishedTime == null)
                {
                    heat.FinishedTime = timestamp;
                    heat.SortOrder = null;
                    if (location != null)
                    {
                        heat.ServiceLocationId = location.LocationId;
                    }
                    heat.Update();
                    Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Finished, $"Finished at {timestamp} ");
                    _log.LogInformation("Heat {HeatName} in {RootName} Finished by TGI {TaskGroupInstanceId}",heat.HeatName, root.RootName, tgi.TaskGroupInstanceId);
                }
            }
            return new TGICreationResult { result = tgi.TaskGroupInstanceId, message = message, created = created, };
        }
        /// <summary>
        /// A null locationId clears the location. The id is stored without checking that such a
        /// location exists.
        /// </summary>
        public ActionResponse UpdateTaskGroupInstanceLocation(int tgiId, int? locationId)
        {
            var tgi = TaskGroupInstance.SelectOne(_db, tgiId);
            if (tgi == null)
            {
                return new ActionResponse { Success = false, Result = $"task group instance {tgiId} not found" };
            }
            tgi.LocationId = locationId;
            tgi.Update();
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// First throws when the view has no row for the id.
        /// </summary>
        public vTaskGroupInstance GetTgiTasks(int tgiId)
        {
            return vTaskGroupInstance.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}").First();
        }

        /// <summary>
        /// Returns an empty list when the TGI has no preview rows.
        /// </summary>
        public List<vPreviewOfChangeAllForTGI> GetPreviewOfChangeAllForTgis(int tgiId)
        {
            return vPreviewOfChangeAllForTGI.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}", "").ToList();
        }  

        /// <summary>
        /// Requires an existing TGI, and operatorsCSV must be comma-separated integers: "3,7"
        /// becomes operators [3, 7], and a non-numeric entry makes int.Parse throw. For each
        /// preview component it gets or creates the task, then records the part with the TGI
        /// creation time as perform time.
        /// </summary>
        public ActionResponse ChangeAll(int tgiId,string operatorsCSV,string source, TaskDAL taskDal)
        {
            var tgi = TaskGroupInstance.SelectOne(_db, tgiId);
            var rtn = vPreviewOfChangeAllForTGI.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}", "").ToList();

            foreach (var component in rtn)
            {
                // A missing ComponentTypeId is sent as 0. The returned Result is the task id that
                // the update below uses.
                var taskAction = taskDal.FirstOrCreateTask(new CreateTaskModel { componentTypeId = component.ComponentTypeId.GetValueOrDefault(0), tgiId = tgiId, rootId = tgi.RootId }, source);
                taskDal.UpdateTask((int)taskAction.Result, new UpdateTaskModel
                {
                    TaskId = (int)taskAction.Result,
                    Part = component.PartId,
                    PerformTime = tgi.CreationTimestamp,
                    installComments = "Done with ChangeAll utility",
                    RemoveComments = "",
                    Operators = operatorsCSV.Split(",").Select(o => int.Parse(o)).ToArray()
                }, source);
            }
            return new ActionResponse { Success = true, Result = "Success" };
        }

        /// <summary>
        /// Keyed by source event rather than TGI id, and it acts on the first TGI of that event.
        /// Tasks are deleted through taskDal one by one before the TGI row itself.
        /// </summary>
        public ActionResponse DeleteEntireTgi(int sourceEventId, string source, TaskDAL taskDal)
        {
            var tgi = TaskGroupInstance.SelectMany(_db, $"SourceEventId = {sourceEventId}").First();
            var tasks = Models.Task.SelectMany(_db, $"TaskGroupInstanceId = {tgi.TaskGroupInstanceId}", "");

            foreach (var task in tasks)
            {
                taskDal.DeleteTask(task.TaskId,source);
            }

            // A false result is reported as "Failed" in Result, while Success stays true.
            var result = tgi.Delete();

            // Invalidate cache when root is affected
            _db.Execute($"DELETE dc FROM REF.DressCache dc where dc.SourceEventId = {sourceEventId} OR dc.InstallSourceEventId = {sourceEventId}");
            // Cache rows that point at this source event, either as source or as install event,
            // are removed first. The root's cache is then rebuilt from the TGI creation time, so
            // no entry refers to the deleted TGI.
            Helpers.UpdateDressCache(_db, tgi.RootId, tgi.CreationTimestamp);

            return new ActionResponse { Success = true, Result = result ? "Success" : "Failed" };
        }

        /// <summary>
        /// Preview what will happen when changing a Task Group Instance to a different Task Group
        /// Returns which tasks will be kept, orphaned, or created
        /// </summary>
        public ActionResponse PreviewTaskGroupChange(int tgiId, int newTaskGroupId)
        {
            // Header fields come from the stored procedure's first row. The three queries then
            // split the work: existing tasks whose component type is in the new group's templates
            // are kept, the others are orphaned, and template types with no task are created. For
            // current tasks A and B and new templates B and C, B is kept, A orphaned and C
            // created.
            try
            {
                var sql = $@"EXEC REF.sp_PreviewTaskGroupChange @TaskGroupInstanceId = {tgiId}, @NewTaskGroupId = {newTaskGroupId}";
                var result = _db.ExecuteSelect(sql);

                var preview = new TaskGroupChangePreviewDTO();

                // With no header row, the header fields keep their DTO defaults.
                if (result.Rows.Count > 0)
                {
                    var headerRow = result.Rows[0];
                    preview.CurrentTaskGroupId = Convert.ToInt32(headerRow["CurrentTaskGroupId"]);
                    preview.CurrentTaskGroupName = headerRow["CurrentTaskGroupName"].ToString();
                    preview.NewTaskGroupId = Convert.ToInt32(headerRow["NewTaskGroupId"]);
                    preview.NewTaskGroupName = headerRow["NewTaskGroupName"].ToString();
                    preview.IsValid = Convert.ToBoolean(headerRow["IsValid"]);
                    preview.ValidationMessage = headerRow["ValidationMessage"].ToString();
                }

                // Get detailed task breakdown
                var keepQuery = $@"
                    SELECT t.TaskId, t.ComponentTypeId, ct.ComponentTypeName, t.PerformTime,
                           CASE WHEN t.PerformTime IS NOT NULL THEN 1 ELSE 0 END as IsPerformed, 'KEEP' as Action
                    FROM REF.Task t
                    JOIN REF.ComponentType ct ON t.ComponentTypeId = ct.ComponentTypeId
                    WHERE t.TaskGroupInstanceId = {tgiId}
                      AND t.ComponentTypeId IN (SELECT ComponentTypeId FROM REF.TaskTemplate WHERE TaskGroupId = {newTaskGroupId})
                    ORDER BY ct.ComponentTypeName";
                var keepResult = _db.ExecuteSelect(keepQuery);

                foreach (System.Data.DataRow row in keepResult.Rows)
                {
                    preview.TasksToKeep.Add(new TaskActionDTO
                    {
                        TaskId = Convert.ToInt32(row["TaskId"]),
                        ComponentTypeId = Convert.ToInt32(row["ComponentTypeId"]),
                        ComponentTypeName = row["ComponentTypeName"].ToString(),
                        PerformTime = row["PerformTime"] != DBNull.Value ? (DateTime?)row["PerformTime"] : null,
                        IsPerformed = Convert.ToBoolean(row["IsPerformed"]),
                        Action = row["Action"].ToString()
                    });
                }

                var orphanQuery = $@"
                    SELECT t.TaskId, t.ComponentTypeId, ct.ComponentTypeName, t.PerformTime,
                           CASE WHEN t.PerformTime IS NOT NULL THEN 1 ELSE 0 END as IsPerformed, 'ORPHAN' as Action
                    FROM REF.Task t
                    JOIN REF.ComponentType ct ON t.ComponentTypeId = ct.ComponentTypeId
                    WHERE t.TaskGroupInstanceId = {tgiId}
                      AND t.ComponentTypeId NOT IN (SELECT ComponentTypeId FROM REF.TaskTemplate WHERE TaskGroupId = {newTaskGroupId})
                    ORDER BY ct.ComponentTypeName";
                var orphanResult = _db.ExecuteSelect(orphanQuery);

                foreach (System.Data.DataRow row in orphanResult.Rows)
                {
                    preview.TasksToOrphan.Add(new TaskActionDTO
                    {
                        TaskId = Convert.ToInt32(row["TaskId"]),
                        ComponentTypeId = Convert.ToInt32(row["ComponentTypeId"]),
                        ComponentTypeName = row["ComponentTypeName"].ToString(),
                        PerformTime = row["PerformTime"] != DBNull.Value ? (DateTime?)row["PerformTime"] : null,
                        IsPerformed = Convert.ToBoolean(row["IsPerformed"]),
                        Action = row["Action"].ToString()
                    });
                }

                var createQuery = $@"
                    SELECT tt.ComponentTypeId, ct.ComponentTypeName, 'CREATE' as Action
                    FROM REF.TaskTemplate tt
                    JOIN REF.ComponentType ct ON tt.ComponentTypeId = ct.ComponentTypeId
                    WHERE tt.TaskGroupId = {newTaskGroupId}
                      AND tt.ComponentTypeId NOT IN (
                          SELECT ComponentTypeId FROM REF.Task WHERE TaskGroupInstanceId = {tgiId}
                      )
                    ORDER BY ct.ComponentTypeName";
                var createResult = _db.ExecuteSelect(createQuery);

                foreach (System.Data.DataRow row in createResult.Rows)
                {
                    preview.TasksToCreate.Add(new ComponentTypeActionDTO
                    {
                        ComponentTypeId = Convert.ToInt32(row["ComponentTypeId"]),
                        ComponentTypeName = row["ComponentTypeName"].ToString(),
                        Action = row["Action"].ToString()
                    });
                }

                // An invalid change returns Success false but still carries the full preview.
                return new ActionResponse { Success = preview.IsValid, Result = preview };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Error previewing TaskGroup change for TGI {tgiId} to TaskGroup {newTaskGroupId}");
                // Any failure is logged and its message returned instead of being thrown.
                return new ActionResponse { Success = false, Result = ex.Message };
            }
        }

        /// <summary>
        /// Executes a TaskGroup change for a Task Group Instance
        /// </summary>
        public ActionResponse ChangeTaskGroup(int tgiId, int newTaskGroupId, string reason, string userName, List<int> taskIdsToDelete = null)
        {
            try
            {
                // A null or empty reason is passed as SQL NULL. Otherwise it is quoted with
                // doubled single quotes, so "O'Neil" becomes 'O''Neil'.
                var reasonParam = string.IsNullOrEmpty(reason) ? "NULL" : $"'{reason.Replace("'", "''")}'";

                // Build the TaskIdsToDelete parameter value - null or quoted comma-separated list
                var taskIdsToDeleteParam = (taskIdsToDelete == null || taskIdsToDelete.Count == 0)
                    ? "NULL"
                    : $"'{string.Join(",", taskIdsToDelete)}'";

                // The list [4, 9] becomes '4,9', and a null or empty list becomes NULL. userName
                // must be non-null because Replace is called on it.
                var sql = $"EXEC REF.sp_ChangeTaskGroupInstanceType @TaskGroupInstanceId = {tgiId}, @NewTaskGroupId = {newTaskGroupId}, @ChangedBy = '{userName.Replace("'", "''")}', @Reason = {reasonParam}, @TaskIdsToDelete = {taskIdsToDeleteParam}";

                var result = _db.ExecuteSelect(sql);

                var changeResult = new TaskGroupChangeResultDTO();

                // With no result row, changeResult keeps its defaults, and the response Success
                // follows its default Success.
                if (result.Rows.Count > 0)
                {
                    var row = result.Rows[0];
                    changeResult.Success = Convert.ToBoolean(row["Success"]);
                    changeResult.Message = row["Message"].ToString();
                    changeResult.TasksKept = Convert.ToInt32(row["TasksKept"]);
                    changeResult.TasksOrphaned = Convert.ToInt32(row["TasksOrphaned"]);
                    changeResult.TasksCreated = Convert.ToInt32(row["TasksCreated"]);

                    // A NULL or empty NewTaskIds gives an empty list. Otherwise "12,13" parses to
                    // [12, 13].
                    var newTaskIdsStr = row["NewTaskIds"] == DBNull.Value ? "" : row["NewTaskIds"].ToString();
                    changeResult.NewTaskIds = string.IsNullOrEmpty(newTaskIdsStr)
                        ? new List<int>()
                        : newTaskIdsStr.Split(',').Select(int.Parse).ToList();
                }

                // Logged even when the procedure reports failure, because the counts come from
                // whatever row was returned.
                _log.LogInformation($"TaskGroup changed for TGI {tgiId} to TaskGroup {newTaskGroupId} by {userName}. " +
                    $"Kept: {changeResult.TasksKept}, Orphaned: {changeResult.TasksOrphaned}, Created: {changeResult.TasksCreated}");

                return new ActionResponse { Success = changeResult.Success, Result = changeResult };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Error changing TaskGroup for TGI {tgiId} to TaskGroup {newTaskGroupId}");
                return new ActionResponse { Success = false, Result = ex.Message };
            }
        }

        /// <summary>
        /// The source event is found by sequence id instead of by timestamp and is created with the
        /// given timestamp when missing. Every failure returns created false with a null result.
        /// Unlike the internal method, the timestamp is not converted to UTC and no heat is
        /// finished. The optional database routes every query and insert to the caller's
        /// connection.
        /// </summary>
        public TGICreationResult CreateTgiOrFirstForSequence(Sequence sequence, Root root, TaskGroup taskGroup,DateTime timestamp, Database? database = null)
        {
            var db = database ?? _db;
            string sourceEventWhere = $"RootId = {root.RootId} and Identifier = {sequence.SequenceId}";
            var sourceEvent = SourceEvent.SelectMany(db, sourceEventWhere, "[Timestamp] desc").FirstOrDefault();
            if (sourceEvent == null)
            {
                var source = new SourceEvent(db) { RootId = root.RootId, Identifier = sequence.SequenceId,Timestamp=timestamp };
                var results = source.Insert(db);

                // The insert counts as successful only with a valid identity that has a 32-bit
                // value. The row is then read back so later steps use the stored SourceEventId.
                if(results != null && results.IdentityValid())
                {
                    if (results.Identity32.HasValue)
                        sourceEvent = SourceEvent.SelectMany(db, $"SourceEventId = {results.Identity32.Value}").FirstOrDefault();
                    else
                    {
                        return new TGICreationResult { created = false, message = "Failed to create source event", result = null };
                    }
                }
                else
                {
                    return new TGICreationResult { created = false, message = "Failed to create source event", result = null };
                }

                if (sourceEvent == null)
                {
                    return new TGICreationResult { created = false, message = "Failed to read source event", result = null };
                }
            }
            var tgi = TaskGroupInstance.SelectMany(db, $"RootId={root.RootId} and TaskGroupId={taskGroup.TaskGroupId} and SourceEventId={sourceEvent.SourceEventId}").FirstOrDefault();
            string message;
            bool created;
            // A root without a LocationId looks up id 0, and a null location simply leaves the TGI
            // without one.
            var location = Location.SelectOne(db, root.LocationId.GetValueOrDefault());
          
            if (tgi == null)
            {
                tgi = new TaskGroupInstance(db);
                tgi.TaskGroupId = taskGroup.TaskGroupId;
                tgi.SourceEventId = sourceEvent.SourceEventId;
                tgi.CreationTimestamp = timestamp;
                if (location != null)
                {
                    tgi.LocationId = location.LocationId;
                }
                tgi.RootId = root.RootId;

                var results = tgi.Insert(db);
                // A missing identity returns a failure instead of reporting an id that was never
                // stored.
                if (results == null || !results.Identity32.HasValue)
                {
                    return new TGICreationResult { created = false, message = "Failed to create task group instance", result = null };
                }
                tgi.TaskGroupInstanceId = results.Identity32.Value;
                message = $" TGI {taskGroup.TaskGroupName} created ";
                created = true;
                Helpers.LogRootEvent(db, root, RootEventTypeEnum.AddTGI, $" TGI {taskGroup.TaskGroupName} created ");
            }
            else
            {
                message = $"TGI Not created for {root.RootName} because there is another TGI of the same Task Group {taskGroup.TaskGroupName} and no heat/sequences in between ";
                created = false;
            }

            return new TGICreationResult { result = tgi.TaskGroupInstanceId, message = message, created = created, };
        }
    }
}
