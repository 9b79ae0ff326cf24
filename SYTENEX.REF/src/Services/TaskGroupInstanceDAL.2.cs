/*
 * Finds, creates, relocates, deletes and retypes task group instances, and reads their tasks and
 * change previews. Each instance belongs to a root, a task group and a source event. Creation
 * finds or makes the source event, reuses an instance already matching those three ids, and
 * inserts one only when none matches. The heat path also finishes the heat behind the source
 * event. Task work goes to a caller-supplied TaskDAL, and task group changes run stored procedures
 * whose first row is mapped to DTOs. The connection opened from "REF" serves every call unless a
 * caller passes its own.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary.Database;
using CommonLibrary.Database.FilterSort;
using WELSAVAN.Core.API.Models;
using MES.Framework.API.REF.FormModels;
using SYTENEX.REF.Models;
using SYTENEX.REF.DTOModels;

using Microsoft.Extensions.Logging;

using SYTENEX.REF.Utils; 
using System;
using bravilor;

namespace SYTENEX.REF.Services
{
    public class TaskGroupInstanceDAL
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<TaskGroupInstanceDAL> _log;
        private readonly HeatDAL _heatDal;

        public TaskGroupInstanceDAL(ILogger<TaskGroupInstanceDAL> logger, Microsoft.Extensions.Configuration.IConfiguration configuration, HeatDAL heatDal)
        {
            _db = new Database();
            _cfg = configuration;
            _heatDal = heatDal;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getTaskGroupInstances()
        {
            // No filter is applied, and rows come back ordered by TaskId descending.
            List<vTaskGroupInstance> vtasks = vTaskGroupInstance.SelectMany(_db, "",  "TaskId DESC", 200);
            return vtasks;
        }

        /// <summary>
        /// Returns a failed response when no instance has the given id.
        /// </summary>
        public ActionResponse GetTaskGroupInstanceById(int tgiId)
        {
            // The metrics rows are read before the instance is checked, and both feed the DTO. A
            // missing instance returns early with a failure.
            List<vTGIWithMetrics> vtasks = vTGIWithMetrics.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}");
            TaskGroupInstance task = TaskGroupInstance.SelectOne(_db, tgiId);
            if (task == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "task group instance " + tgiId + " not found"
                };
            }
            
            TaskGroupInstanceDTO dto = new TaskGroupInstanceDTO(task, vtasks);

            // Identifier is copied only when the source event exists. Otherwise the DTO keeps
            // whatever its constructor set.
            SourceEvent sourceEvent = SourceEvent.SelectOne(_db, task.SourceEventId);

            if (sourceEvent != null)
            {
                dto.Identifier = sourceEvent.Identifier;
            }

            return new ActionResponse
            {
                Success = true,
                Result = dto
            };
        }

        /// <summary>
        /// Root and task group are looked up and must both be found, since the internal method
        /// dereferences both.
        /// </summary>
        public ActionResponse CreateOrFirstTGI(int taskGroupId, int rootId, int locationId, DateTime timestamp)
        {
            // Location is optional. A null is passed on, and the internal method then falls back
            // to the heat's service location.
            TaskGroup taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupId = {taskGroupId}").FirstOrDefault();
            Root root = Root.SelectMany(_db, $"RootId = {rootId}").FirstOrDefault();
            Location location = Location.SelectOne(_db, locationId);

            // When both are missing, only the task group is named in the message, because it is
            // checked first.
            if (taskGroup == null || root == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = taskGroup == null ? "taskgroup " + taskGroupId + " not found" : "root " + rootId + " not found"
                };
            }

            // Success is true even when no instance was created. Callers read created and message
            // in the TGICreationResult to tell the cases apart.
            TGICreationResult result = CreateOrFirstTGIInternal(root, taskGroup, location, timestamp);

            return new ActionResponse
            {
                Success = true,
                Result = result
            };
        }

        /// <summary>
        /// Works like CreateOrFirstTGI but looks entities up by name. Single quotes are doubled, so
        /// a name containing an apostrophe still forms a valid SQL literal. An unknown location
        /// name yields null and is treated as omitted.
        /// </summary>
        public ActionResponse CreateTGIFromNamesAndTimestamp(InsertTGIByNamesModel model)
        {
            // Load entities from model
            TaskGroup taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupName = '" + model.taskGroup?.Replace("'", "''") + "'").FirstOrDefault();
            Root root = Root.SelectMany(_db, $"RootName = '" + model.rootName?.Replace("'", "''") + "'").FirstOrDefault();
            Location location = Location.SelectMany(_db, $"LocationName = '" + model.locationName?.Replace("'", "''") + "'").FirstOrDefault();

            // Parse timestamp or use current time
            DateTime timestamp;
            // An unparsable or null timestamp falls back to UtcNow, whose Kind is Utc, so the
            // later ToUniversalTime leaves it unchanged. A parsed string without an offset has
            // Kind Unspecified and is treated there as local time.
            if(!DateTime.TryParse(model.timestamp, out timestamp))
            {
                timestamp = DateTime.UtcNow;
            }

            if(taskGroup == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "taskgroup " + model.taskGroup + " not found"
                };
            }
            else if(root == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "root " + model.rootName + " not found"
                };
            }

            TGICreationResult result = CreateOrFirstTGIInternal(root, taskGroup, location, timestamp);

            return new ActionResponse
            {
                Success = true,
                Result = result
            };
        }

        /// <summary>
        /// Takes the latest source event of the root at or before timestamp. It returns currentTGI
        /// if that instance belongs to the event, otherwise any instance of the event. First throws
        /// when the root has no such source event, and null is returned when the event has no
        /// instance.
        /// </summary>
        public TaskGroupInstance GetFirstTGI(int rootId, DateTime timestamp, int currentTGI)
        {

            SourceEvent src = SourceEvent.SelectMany(_db, $"RootId={rootId} and [Timestamp]<='{timestamp}'", "[Timestamp] desc").First();

            TaskGroupInstance tgi = TaskGroupInstance.SelectMany(_db, $"RootId={rootId} and SourceEventId={src.SourceEventId} and TaskGroupInstanceId={currentTGI}").FirstOrDefault();

            if (tgi == null)
            {
                tgi = TaskGroupInstance.SelectMany(_db, $"RootId={rootId} and SourceEventId={src.SourceEventId}").FirstOrDefault();
            }

            return tgi;


        }

        private TGICreationResult CreateOrFirstTGIInternal(Root root, TaskGroup taskGroup, Location location, DateTime timestamp)
        {
            // Find the most recent source event for this root. The newly created TGI will be bound to this source event.
            timestamp = timestamp.ToUniversalTime();
            // The timestamp, already converted to UTC, is used in this filter, in the new instance
            // and in the heat's finish time. With source events at 08:00 and 10:00 and a timestamp
            // of 09:30, the descending sort picks the 08:00 event.
            string filter = $"RootId={root.RootId} and [Timestamp]<='{timestamp}'";
            SourceEvent sourceEvent = SourceEvent.SelectMany(_db, filter, "[Timestamp] desc").FirstOrDefault();

            if(sourceEvent == null)
            {
                // Here result is 0 rather than an instance id, and created is false.
                return new TGICreationResult()
                {
                    created = false,
                    message = "Can't find source event",
                    result = 0
                };
            }

            // Determine if there is already a corresponding TGI for this Root, and TaskGroup, and SourceEventId
            TaskGroupInstance tgi = TaskGroupInstance.SelectMany(_db, $"RootId={root.RootId} and TaskGroupId={taskGroup.TaskGroupId} and SourceEventId={sourceEvent.SourceEventId}").FirstOrDefault();
            // A repeat call for the same root, task group and source event finds the existing row
            // and returns its id instead of inserting. The source event's Identifier is matched as
            // a HeatId on this root's heat (LadleId = RootId). Without a matching heat, both the
            // location fallback and the finishing step are skipped.
            string message;
            bool created;

            // Also retrieve the Heat in which the source event exists to execute finish business logic
            Heat heat = Heat.SelectMany(_db, $"HeatId={sourceEvent.Identifier} and LadleId={root.RootId}").FirstOrDefault();

            // If no location was passed in (it's optional), use the service location from the heat as a last resort
            if (location == null && heat != null && heat.ServiceLocationId != null)
            {
                // The heat's service location fills in only when no location was passed. The
                // finish step below then writes this same id back to the heat.
                location = Location.SelectOne(_db, (int)heat.ServiceLocationId);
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

                // Only the fields set above are supplied. The generated identity is copied back so
                // that the result and the log lines report the new id.
                InsertResults results = tgi.Insert();

                tgi.TaskGroupInstanceId = (int) results.Identity32;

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

            // Finishing runs whether the instance was new or already existed. It runs only once
            // per heat, because after FinishedTime is set, later calls skip this block.
            if(heat != null)
            {
                if(!heat.FinishedTime.HasValue)
                {
                    heat.FinishedTime = timestamp;
                    heat.SortOrder = null;
                    // Without a location, the heat keeps its previous ServiceLocationId while its
                    // finish time and cleared SortOrder are still saved.
                    if(location != null)
                    {
                        heat.ServiceLocationId = location.LocationId;
                    }
                    heat.Update();
                    Helpers.LogHeatEvent(_db, heat, HeatEventTypeEnum.Finished, $"Finished at {timestamp} ");
                    _log.LogInformation("Heat {HeatName} in {RootName} Finished by TGI {TaskGroupInstanceId}", heat.HeatName, root.RootName, tgi.TaskGroupInstanceId);
                }
            }

            // For an existing instance, result is that instance's id; for a new one, it is the
            // identity read after the insert.
            return new TGICreationResult()
            {
                result = tgi.TaskGroupInstanceId,
                message = message,
                created = created
            };
        }

        /// <summary>
        /// A null locationId clears the location. A missing instance gives a failed response.
        /// </summary>
        public ActionResponse UpdateTaskGroupInstanceLocation(int tgiId, int? locationId)
        {
            TaskGroupInstance? tgi = TaskGroupInstance.SelectOne(_db, tgiId);
            if (tgi == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "task group instance " + tgiId + " not found"
                };
            }
            tgi.LocationId = locationId;
            tgi.Update();

            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }

        public vTaskGroupInstance GetTgiTasks(int tgiId)
        {

            // First throws when the view has no row for tgiId.
            vTaskGroupInstance vTgi = vTaskGroupInstance.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}").First();

            return vTgi;

        }

        public List<vPreviewOfChangeAllForTGI> GetPreviewOfChangeAllForTgis(int tgiId)
        {
            // These are the same rows that ChangeAll iterates, so the list shows what ChangeAll
            // would apply.
            List<vPreviewOfChangeAllForTGI> vTgi = vPreviewOfChangeAllForTGI.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}");

            return vTgi;            
        }

        /// <summary>
        /// For each preview row, finds or creates a task for that component type on this instance,
        /// passing a null ComponentTypeId as 0. It then records the preview's part as installed at
        /// the instance's creation time by the given operators.
        /// </summary>
        public ActionResponse ChangeAll(int tgiId, string operatorsCSV, string source, TaskDAL taskDal)
        {
            TaskGroupInstance tgi = TaskGroupInstance.SelectOne(_db, tgiId);

            List<vPreviewOfChangeAllForTGI> vTgi = vPreviewOfChangeAllForTGI.SelectMany(_db, $"TaskGroupInstanceId = {tgiId}");

            foreach(vPreviewOfChangeAllForTGI pc in vTgi)
            {
                ActionResponse res = taskDal.FirstOrCreateTask( new CreateTaskModel(){
                    componentTypeId = pc.ComponentTypeId ?? 0,
                    tgiId = tgiId,
                    rootId = tgi.RootId
                }, source);

                // res.Result is cast to int as the task id. Operators come from the CSV; for
                // example, "4,7" gives [4, 7], and a blank or non-numeric entry makes int.Parse
                // throw.
                taskDal.UpdateTask((int) res.Result, new UpdateTaskModel(){
                    TaskId = (int) res.Result,
                    Part = pc.PartId,
                    PerformTime = tgi.CreationTimestamp,
                    installComments = "Done with ChangeAll utility",
                    RemoveComments = "",
                    Operators = operatorsCSV.Split(",").Select(o => int.Parse(o)).ToArray()

                }, source);                
            }
            return new ActionResponse
            {
                Success = true,
                Result = "Success"
            };
        }

        /// <summary>
        /// Deletes each task through TaskDAL before deleting the instance row. It then removes
        /// dress cache rows that reference the event as either source or install event, and
        /// rebuilds the root's cache.
        /// </summary>
        public ActionResponse DeleteEntireTgi(int sourceEventId, string source, TaskDAL taskDal)
        {
            // First throws when no instance has this source event. When several match, only the
            // first is deleted.
            TaskGroupInstance? tgi = TaskGroupInstance.SelectMany(_db, $"SourceEventId = {sourceEventId}").First();

            List<Models.Task> tasks = Models.Task.SelectMany(_db, $"TaskGroupInstanceId = {tgi.TaskGroupInstanceId}");

            foreach (Models.Task task in tasks)
            {
                taskDal.DeleteTask(task.TaskId, source);
            }

            bool deleted = tgi.Delete();

            _db.Execute($"DELETE dc FROM REF.DressCache dc where dc.SourceEventId = {sourceEventId} OR dc.InstallSourceEventId = {sourceEventId}");

            Helpers.UpdateDressCache(_db, tgi.RootId);

            // Success is true even if Delete returned false; the outcome is carried in Result as
            // "Success" or "Failed".
            return new ActionResponse
            {
                Success = true,
                Result = deleted ? "Success" : "Failed"
            };
        }

        public ActionResponse PreviewTaskGroupChange(int tgiId, int newTaskGroupId)
        {
            try
            {
                // Call stored procedure to preview the change
                string sql = $@"EXEC REF.sp_PreviewTaskGroupChange @TaskGroupInstanceId = {tgiId}, @NewTaskGroupId = {newTaskGroupId}";
                // Only the procedure's first row is read, as the header. With no rows, the preview
                // keeps its default header values.
                DataTable dtPreview = _db.ExecuteSelect(sql);

                TaskGroupChangePreviewDTO preview = new TaskGroupChangePreviewDTO();

                // Parse header info
                if (dtPreview.Rows.Count > 0)
                {
                    DataRow row = dtPreview.Rows[0];
                    preview.CurrentTaskGroupId = Convert.ToInt32(row["CurrentTaskGroupId"]);
                    preview.CurrentTaskGroupName = row["CurrentTaskGroupName"].ToString();
                    preview.NewTaskGroupId = Convert.ToInt32(row["NewTaskGroupId"]);
                    preview.NewTaskGroupName = row["NewTaskGroupName"].ToString();
                    preview.IsValid = Convert.ToBoolean(row["IsValid"]);
                    preview.ValidationMessage = row["ValidationMessage"].ToString();
                }

                // Get tasks to keep
                string tasksToKeepSql = $@"
                    SELECT t.TaskId, t.ComponentTypeId, ct.ComponentTypeName, t.PerformTime,
                           CASE WHEN t.PerformTime IS NOT NULL THEN 1 ELSE 0 END as IsPerformed, 'KEEP' as Action
                    FROM REF.Task t
                    JOIN REF.ComponentType ct ON t.ComponentTypeId = ct.ComponentTypeId
                    WHERE t.TaskGroupInstanceId = {tgiId}
                      AND t.ComponentTypeId IN (SELECT ComponentTypeId FROM REF.TaskTemplate WHERE TaskGroupId = {newTaskGroupId})
                    ORDER BY ct.ComponentTypeName";

                // The three queries split tasks by component type. With current tasks of types A
                // and B and new templates for B and C, B is kept, A is orphaned and C is to be
                // created.
                DataTable dtTasksToKeep = _db.ExecuteSelect(tasksToKeepSql);
                foreach (DataRow row in dtTasksToKeep.Rows)
                {
                    // IsPerformed is computed in SQL from whether PerformTime is non-null, and a
                    // DBNull PerformTime becomes null here.
                    preview.TasksToKeep.Add(new TaskActionDTO()
                    {
                        TaskId = Convert.ToInt32(row["TaskId"]),
                        ComponentTypeId = Convert.ToInt32(row["ComponentTypeId"]),
                        ComponentTypeName = row["ComponentTypeName"].ToString(),
                        PerformTime = row["PerformTime"] != DBNull.Value ? (DateTime?)row["PerformTime"] : null,
                        IsPerformed = Convert.ToBoolean(row["IsPerformed"]),
                        Action = row["Action"].ToString()
                    });
                }

                // Get tasks to orphan
                string tasksToOrphanSql = $@"
                    SELECT t.TaskId, t.ComponentTypeId, ct.ComponentTypeName, t.PerformTime,
                           CASE WHEN t.PerformTime IS NOT NULL THEN 1 ELSE 0 END as IsPerformed, 'ORPHAN' as Action
                    FROM REF.Task t
                    JOIN REF.ComponentType ct ON t.ComponentTypeId = ct.ComponentTypeId
                    WHERE t.TaskGroupInstanceId = {tgiId}
                      AND t.ComponentTypeId NOT IN (SELECT ComponentTypeId FROM REF.TaskTemplate WHERE TaskGroupId = {newTaskGroupId})
                    ORDER BY ct.ComponentTypeName";

                // Orphans are the complement of the kept set: the same instance's tasks whose
                // component types lie outside the new group's templates.
                DataTable dtTasksToOrphan = _db.ExecuteSelect(tasksToOrphanSql);
                foreach (DataRow row in dtTasksToOrphan.Rows)
                {
                    preview.TasksToOrphan.Add(new TaskActionDTO()
                    {
                        TaskId = Convert.ToInt32(row["TaskId"]),
                        ComponentTypeId = Convert.ToInt32(row["ComponentTypeId"]),
                        ComponentTypeName = row["ComponentTypeName"].ToString(),
                        PerformTime = row["PerformTime"] != DBNull.Value ? (DateTime?)row["PerformTime"] : null,
                        IsPerformed = Convert.ToBoolean(row["IsPerformed"]),
                        Action = row["Action"].ToString()
                    });
                }

                // Get new tasks to create
                string tasksToCreateSql = $@"
                    SELECT tt.ComponentTypeId, ct.ComponentTypeName, 'CREATE' as Action
                    FROM REF.TaskTemplate tt
                    JOIN REF.ComponentType ct ON tt.ComponentTypeId = ct.ComponentTypeId
                    WHERE tt.TaskGroupId = {newTaskGroupId}
                      AND tt.ComponentTypeId NOT IN (
                          SELECT ComponentTypeId FROM REF.Task WHERE TaskGroupInstanceId = {tgiId}
                      )
                    ORDER BY ct.ComponentTypeName";

                // Types already present on the instance, whether performed or not, are excluded,
                // so only missing template types appear.
                DataTable dtTasksToCreate = _db.ExecuteSelect(tasksToCreateSql);
                foreach (DataRow row in dtTasksToCreate.Rows)
                {
                    preview.TasksToCreate.Add(new ComponentTypeActionDTO()
                    {
                        ComponentTypeId = Convert.ToInt32(row["ComponentTypeId"]),
                        ComponentTypeName = row["ComponentTypeName"].ToString(),
                        Action = row["Action"].ToString()
                    });
                }

                // Success follows the procedure's IsValid, so an invalid change still returns the
                // full preview.
                return new ActionResponse
                {
                    Success = preview.IsValid,
                    Result = preview
                };
            }
            catch (Exception ex)
            {
                // A failure in the SQL or in any column conversion is logged and returned as a
                // failed response carrying the exception message.
                _log.LogError(ex, $"Error previewing TaskGroup change for TGI {tgiId} to TaskGroup {newTaskGroupId}");
                return new ActionResponse
                {
                    Success = false,
                    Result = ex.Message
                };
            }
        }

        /// <summary>
        /// taskIdsToDelete is sent as one comma-separated string; for example, [5, 9] gives '5,9'.
        /// A null or empty list sends NULL, as does an empty reason, and quotes in reason and
        /// userName are doubled inside their literals.
        /// </summary>
        public ActionResponse ChangeTaskGroup(int tgiId, int newTaskGroupId, string reason, string userName, List<int> taskIdsToDelete = null)
        {
            try
            {
                // Call stored procedure to change TaskGroup
                string reasonParam = string.IsNullOrEmpty(reason) ? "NULL" : $"'{reason.Replace("'", "''")}'";
                string taskIdsParam = (taskIdsToDelete == null || taskIdsToDelete.Count == 0) 
                    ? "NULL" 
                    : $"'{string.Join(",", taskIdsToDelete)}'";

                string sql = $"EXEC REF.sp_ChangeTaskGroupInstanceType @TaskGroupInstanceId = {tgiId}, @NewTaskGroupId = {newTaskGroupId}, @ChangedBy = '{userName.Replace("'", "''")}', @Reason = {reasonParam}, @TaskIdsToDelete = {taskIdsParam}";

                // Only the first result row is mapped. With no rows, the result DTO keeps its
                // defaults, and the counts logged below come from those defaults.
                DataTable dtResult = _db.ExecuteSelect(sql);

                TaskGroupChangeResultDTO result = new TaskGroupChangeResultDTO();

                if (dtResult.Rows.Count > 0)
                {
                    DataRow row = dtResult.Rows[0];
                    result.Success = Convert.ToBoolean(row["Success"]);
                    result.Message = row["Message"].ToString();
                    result.TasksKept = Convert.ToInt32(row["TasksKept"]);
                    result.TasksOrphaned = Convert.ToInt32(row["TasksOrphaned"]);
                    result.TasksCreated = Convert.ToInt32(row["TasksCreated"]);
                    
                    // NewTaskIds is a comma-separated list: DBNull or empty gives an empty list,
                    // and "41,42" gives [41, 42].
                    string newTaskIds = row["NewTaskIds"] == DBNull.Value ? "" : row["NewTaskIds"].ToString();
                    result.NewTaskIds = string.IsNullOrEmpty(newTaskIds) 
                        ? new List<int>() 
                        : newTaskIds.Split(',').Select(int.Parse).ToList();
                }

                _log.LogInformation($"TaskGroup changed for TGI {tgiId} to TaskGroup {newTaskGroupId} by {userName}. " +
                    $"Kept: {result.TasksKept}, Orphaned: {result.TasksOrphaned}, Created: {result.TasksCreated}");

                // Success mirrors the procedure's Success column, not merely that the call ran.
                return new ActionResponse
                {
                    Success = result.Success,
                    Result = result
                };
            }
            catch (Exception ex)
            {
                // Errors, including a non-numeric entry in NewTaskIds, are logged and returned as
                // a failed response with the message.
                _log.LogError(ex, $"Error changing TaskGroup for TGI {tgiId} to TaskGroup {newTaskGroupId}");
                return new ActionResponse
                {
                    Success = false,
                    Result = ex.Message
                };
            }
        }

        // Create standalone TGI from sequence data (no heat involved)
        // Used for terminal units with no heat numbers
        // Can be used within a transaction by passing the database connection
        public TGICreationResult CreateTgiOrFirstForSequence(Sequence sequence, Root root, TaskGroup taskGroup, DateTime timestamp, Database database = null)
        {
            // Every read and write below uses db, so a caller's connection carries the whole
            // operation, including the root event log entry.
            Database db = database ?? _db;
            // Find the most recent source event for this root, using sequence id as heat equivalent 
            string filter = $"RootId = {root.RootId} and Identifier = {sequence.SequenceId}";
            // The source event is matched by Identifier equal to the SequenceId rather than by
            // time, so timestamp does not choose the event. With several matches, the newest is
            // used.
            SourceEvent? source = SourceEvent.SelectMany(db, filter, "[Timestamp] desc").FirstOrDefault();

            // A missing event is created once for this root and sequence, and later calls find
            // that row.
            if (source == null)
            {
                // Create source_event for standalone TGI (no heat_number)
                SourceEvent newSourceEvent = new SourceEvent(db);
                newSourceEvent.RootId = root.RootId;
                newSourceEvent.Identifier = sequence.SequenceId;  // Use sequence id as identifier

                newSourceEvent.Timestamp = timestamp;

                InsertResults results = newSourceEvent.Insert(db);

                // The new row is read back by its identity so that source carries the stored
                // values. A missing identity or an unreadable row ends with result null.
                if (results != null && results.IdentityValid() && results.Identity32 != null)
                {
                    // Fetch the newly created source event
                    source = SourceEvent.SelectMany(db, $"SourceEventId = {results.Identity32.Value}").FirstOrDefault();    

                    if (source == null)
                    {
                        return new TGICreationResult()
                        {
                            created = false,
                            message = "Failed to read source event",
                            result = null
                        };
                    }
                }
                else
                {
                    return new TGICreationResult()
                    {
                        created = false,
                        message = "Failed to create source event",
                        result = null
                    };
                }
            }

            // Determine if there is already a corresponding TGI for this Root, TaskGroup, and SourceEventId
            TaskGroupInstance? tgi = TaskGroupInstance.SelectMany(db, $"RootId={root.RootId} and TaskGroupId={taskGroup.TaskGroupId} and SourceEventId={source.SourceEventId}").FirstOrDefault();
            
            // Get location from root
            Location? location = Location.SelectOne(db, root.LocationId.GetValueOrDefault());

            string message;
            bool created;

            // Location comes from the root rather than from an argument. A null LocationId looks
            // up id 0, and a null Location leaves the instance's LocationId unset.
            if (tgi == null)
            {
                tgi = new TaskGroupInstance(db);
                tgi.TaskGroupId = taskGroup.TaskGroupId;
                tgi.SourceEventId = source.SourceEventId;
                tgi.CreationTimestamp = timestamp;
                if (location != null)
                {
                    tgi.LocationId = location.LocationId;
                }
                tgi.RootId = root.RootId;

                InsertResults results = tgi.Insert(db);

                // A failed insert is reported as created false with result null. No heat is
                // finished on this path.
                if (results == null || results.Identity32 == null)
                {
                    return new TGICreationResult()
                    {
                        created = false,
                        message = "Failed to create task group instance",
                        result = null
                    };
                }
                
                tgi.TaskGroupInstanceId = (int) results.Identity32;
                message = $" TGI {taskGroup.TaskGroupName} created ";
                created = true;
                Helpers.LogRootEvent(db, root, RootEventTypeEnum.AddTGI, $" TGI {taskGroup.TaskGroupName} created ");
            }
            else 
            {
                message = $"TGI Not created for {root.RootName} because there is another TGI of the same Task Group {taskGroup.TaskGroupName} and no heat/sequences in between ";
                created = false;
            }

            // result is either the existing instance's id or the newly inserted identity.
            return new TGICreationResult()
            {
                result = tgi.TaskGroupInstanceId,
                message = message,
                created = created
            };
        }
    }
}
