/*
 * Reads and writes task records along with the workers assigned to them and their metrics, all
 * through the one Database connection opened in the constructor. FirstOrCreateTask and
 * UpdateTaskByParams create missing tasks through CreateTask, and UpdateTaskByNames resolves a
 * component type name and then hands off to UpdateTaskByParams. Methods that change a task's
 * perform time or remove a task finish by calling Helpers.UpdateDressCache from the earliest
 * affected time. The update, create and metric methods also record a root event that includes the
 * caller-supplied source string.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Newtonsoft.Json;
using SYTENEX.REF.Models;
using bravilor;
using System.Dynamic;
using TaskModel = SYTENEX.REF.Models.Task;
using RootModel = SYTENEX.REF.Models.Root;

namespace SYTENEX.REF.Services
{
    public class TaskDAL
    {
        /// <summary>
        /// Created and opened in the constructor, then shared by every method, so all queries and
        /// writes of one instance go over this connection.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        /// <summary>
        /// Used only to warn when a part name in a build-log update matches no part.
        /// </summary>
        private readonly ILogger<RootDAL> _log;
        /// <summary>
        /// Used only by UpdateTask, to check that a moved perform time still falls in the task's
        /// current task group instance.
        /// </summary>
        private readonly TaskGroupInstanceDAL _taskGroupInstanceDAL;

        public TaskDAL(ILogger<RootDAL> logger, IConfiguration configuration,
            TaskGroupInstanceDAL taskGroupInstanceDAL)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _taskGroupInstanceDAL = taskGroupInstanceDAL;

            // The connection opens as soon as the object is built; the null-forgiving operator
            // means a missing "REF" connection string is not checked here.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF")!);
        }

        public object getTasks()
        {
            // Passes an empty filter, newest-first ordering by TaskId, and 200 as the last
            // argument.
            var tasks = TaskModel.SelectMany(_db, "", "TaskId DESC", 200);
            return tasks;
        }

        public ActionResponse FirstOrCreateTask(CreateTaskModel model, string source)
        {
            // Matches on the instance, root and component type together and keeps only the first
            // row, so duplicate rows resolve to whichever comes back first.
            var task = TaskModel.SelectMany(_db, $"TaskGroupInstanceId = {model.tgiId} and RootId = {model.rootId} and ComponentTypeId = {model.componentTypeId}").FirstOrDefault();

            if (task == null)
            {
                // The response carries the identity of the new row, matching the TaskId returned
                // for an existing task.
                return CreateTask(model, source);
            }

            return new ActionResponse { Success = true, Result = task.TaskId };
        }

        public object GetTaskById(int taskId, string[] relationships)
        {
            var task = TaskModel.SelectOne(_db, taskId);
            if (task == null)
            {
                return new ActionResponse { Success = false, Result = $"TaskId = {taskId} not found" };
            }

            // Round-tripping through JSON into an ExpandoObject lets related records be attached
            // below as new properties, and those lookups read the serialized property names.
            dynamic result = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(task));

            // Relationship names must match exactly. First() expects a vPart row to exist for a
            // non-null PartId.
            if (relationships.Contains("part") && result.PartId != null)
            {
                var part = vPart.SelectMany(_db, $"PartId = {result.PartId}").First();
                result.Part = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(part));
            }

            // The template is found through the chain task, then instance, then TaskGroupId plus
            // ComponentTypeId. If either lookup finds nothing, Template is simply left off the
            // result.
            if (relationships.Contains("template") && result.PartId != null)
            {
                var task_group_instance =TaskGroupInstance.SelectMany(_db, $"TaskGroupInstanceId={task.TaskGroupInstanceId}").FirstOrDefault();
                if (task_group_instance != null) {
                    var task_template = TaskTemplate.SelectMany(_db, $"TaskGroupId={task_group_instance.TaskGroupId} and ComponentTypeId={task.ComponentTypeId}").FirstOrDefault();
                    if (task_template != null)
                    {
                        result.Template = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(task_template));
                    }
                }
            }

          if (relationships.Contains("workers"))
            {
                // The worker ids are turned into strings so they can be joined into an IN list.
                List<string> workers_id = TaskWorker.SelectMany(_db, $"TaskId = {taskId}").Select(wt => Convert.ToString(wt.WorkerId)).ToList(); ;

                if (workers_id.Count > 0)
                {
                    // For example, ids 3 and 7 give "WorkerId in ( 3 , 7 )".
                    var workers_sql = "WorkerId in ( " + string.Join(" , ", workers_id) + " )";
                    var workers = Worker.SelectMany(_db, workers_sql).ToList();
                    result.Workers = workers;
                }
                else
                {
                    // An empty list keeps Workers present whenever "workers" was requested, even
                    // with no assignments.
                    result.Workers = new System.Collections.ArrayList();
                }
            }

            return new ActionResponse
            {
                Result = result,
                Success = true,
            };
        }

        public ActionResponse UpdateTask(int taskId, UpdateTaskModel model, string source)
        {
            var task = TaskModel.SelectOne(_db, taskId);
            // This is computed before the null check and defaults to the requested time, falling
            // back to the stored one. It becomes the start point for the dress cache refresh.
            var performTime = (model.PerformTime ?? task?.PerformTime);
            if (task == null)
            {
                return new ActionResponse { Success = false, Result = $"TaskId {taskId} not found" };
            }

            var root = RootModel.SelectOne(_db, task.RootId);
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"TaskId {taskId} root not found" };
            }
            // This branch is taken when a stored time exists and the request differs from it,
            // including a request with no time at all, which then becomes DateTime.Now.
            if (task.PerformTime != null && model.PerformTime != task.PerformTime)
            {
                var oldPerformTime = task.PerformTime.Value;
                task.PerformTime = model.PerformTime ?? DateTime.Now;
                // The cache refresh starts at the earlier of the two times. For example, old 10:00
                // and new 08:00 give 08:00, while new 12:00 gives 10:00.
                performTime = task.PerformTime < oldPerformTime ? task.PerformTime.Value : oldPerformTime;
                var tgi_prev = TaskGroupInstance.SelectOne(_db, task.TaskGroupInstanceId.Value);
                var first_tgi = _taskGroupInstanceDAL.GetFirstTGI(tgi_prev.RootId, task.PerformTime.Value, tgi_prev.TaskGroupInstanceId);

                // Both rejections return before task.Update(), so nothing from this request is
                // saved.
                if (first_tgi == null)
                {
                    return new ActionResponse { Success = false, Result = $"TaskId {taskId} moved to {task.PerformTime} has no TGI" };
                }

                if (first_tgi.TaskGroupInstanceId != tgi_prev.TaskGroupInstanceId)
                {
                    return new ActionResponse { Success = false, Result = $"Perform Time {task.PerformTime} does not belong to this TGI" };
                }
            }
            else
            {
                // Here either no time was stored or the request matches it, so the task takes the
                // requested time or keeps its own.
                task.PerformTime = performTime;
            }
            // Comments, part and quantity are overwritten every time, even when the model leaves
            // them null, unlike the partial update in UpdateTaskByParams.
            task.Comments = model.installComments ;
            task.RemoveComments = model.RemoveComments;
            task.PartId = model.Part;
            task.Quantity = model.Quantity;

            task.Update();

            var newOperators = model.Operators;
            var oldOperators = TaskWorker.SelectMany(_db, $"TaskId={taskId}").Select(z => z.WorkerId);
            // Worker sync is a set difference. With stored {1,2} and requested {2,3}, worker 1 is
            // deleted, worker 3 is inserted and worker 2 is left alone.
            var toPersist = newOperators.Except(oldOperators);
            var toDelete = oldOperators.Except(newOperators);

            foreach (var operatorID in toDelete)
            {
                TaskWorker.Delete(_db, $"TaskId={taskId} and WorkerId={operatorID}");
            }

            foreach (var operatorID in toPersist)
            {
                var taskWorker = new TaskWorker(_db);
                taskWorker.TaskId = taskId;
                taskWorker.WorkerId = operatorID;
                taskWorker.Insert(_db);
            }

            // The Count check is needed because Aggregate throws on an empty sequence, so no
            // operators logs an empty string.
            var operatorsForThisTask = model.Operators.Count() > 0 ? model.Operators.Select(x => Convert.ToString(x)).Aggregate((i, j) => i + ", " + j) : "";
            Helpers.UpdateDressCache(_db, root.RootId, performTime);
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask, $" Root {root.RootName} | ComponentTypeId {task.ComponentTypeId} | PerformTime {task.PerformTime} | Comments {task.Comments} | RemoveComments {task.RemoveComments} | PartId {task.PartId} | Quantity {task.Quantity} | Workers {operatorsForThisTask} reported by {source} ");
            return new ActionResponse { Success = true, Result = null };
        }



        public ActionResponse CreateTask(CreateTaskModel model, string source)
        {
            var tgi = TaskGroupInstance.SelectOne(_db, model.tgiId);
            var task = new TaskModel(_db);
            task.TaskGroupInstanceId = model.tgiId;
            task.ComponentTypeId = model.componentTypeId;
            task.RootId = model.rootId;
            // A new task starts at the creation timestamp of its task group instance.
            task.PerformTime = tgi.CreationTimestamp;

            var insert = task.Insert();

            var root = RootModel.SelectOne(_db, task.RootId);
            var componentype = ComponentType.SelectOne(_db, task.ComponentTypeId);
           
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask, $" Task created: Root {root.RootName} changed/repair Component {componentype.ComponentTypeName}  by {source} ");
           
            // Identity32 from the insert result is the new TaskId, which callers such as
            // UpdateTaskByParams cast to int and reload.
            return new ActionResponse { Success = true, Result = insert.Identity32 };
        }

        public ActionResponse DeleteTask(int taskId, string source)
        {
            var task = TaskModel.SelectOne(_db, taskId);
            if (task != null)
            {
                var root = RootModel.SelectOne(_db, task.RootId);
                var oldPerformTime = task.PerformTime;

                // Worker links, metrics and dress cache rows for the task are removed before the
                // task row itself.
                TaskWorker.Delete(_db, $"TaskId = {taskId}");
                var metrics = TaskMetric.SelectMany(_db, $"TaskId = {taskId}");
                foreach (var metric in metrics)
                {
                    metric.Delete();
                }

                // Dress cache rows are deleted with raw SQL against REF.DressCache, keyed by
                // TaskId.
                _db.Execute($"DELETE FROM REF.DressCache where TaskId = {task.TaskId}");

                var deleteResult = task.Delete();

                // Runs even when the delete failed; it uses the time captured before deletion and
                // the root of the task.
                Helpers.UpdateDressCache(_db, task.RootId, oldPerformTime);

                if (deleteResult)
                {
                    return new ActionResponse { Success = true, Result = "The task was deleted successfully" };
                }
                else
                {
                    return new ActionResponse { Success = false, Result = $"The task couldn't be deleted." };
                }
            }
            else
            {
                return new ActionResponse { Success = false, Result = $"The task #{taskId} does not exist." };
            }
        }

        public ActionResponse UpdateTaskByParams(int taskGroupInstanceId, int componentTypeId, UpdateTaskFromBuildLog model, string source)
        {
            // This lookup ignores the root, unlike FirstOrCreateTask. If no task is found, one is
            // created under the instance's own RootId and then reloaded by its new id.
            var task = TaskModel.SelectMany(_db, $"TaskGroupInstanceId = {taskGroupInstanceId} and ComponentTypeId = {componentTypeId}").FirstOrDefault();
            if (task == null) {
                var tgi = TaskGroupInstance.SelectOne(_db, taskGroupInstanceId);
                var createTaskResponse = CreateTask(new CreateTaskModel
                {
                    componentTypeId = componentTypeId,
                    rootId = tgi.RootId,
                    tgiId = taskGroupInstanceId
                }, source);

                if (createTaskResponse.Success)
                {
                    task = TaskModel.SelectOne(_db,(int) createTaskResponse.Result);
                }
                else
                {
                    return new ActionResponse { Success = false, Result = $"Task not found and couldn't be created" };
                }
            }

            var root = RootModel.SelectOne(_db, task.RootId);
            var componentType = ComponentType.SelectOne(_db, task.ComponentTypeId);

            // The cache refresh starts at the earlier of the stored and incoming times, or at the
            // incoming time when none was stored. For example, stored 09:00 and incoming 07:30
            // give 07:30.
            var cacheFromTime = task.PerformTime;
            if (model.PerformTime.HasValue)
            {
                if (cacheFromTime == null || model.PerformTime < cacheFromTime)
                {
                    cacheFromTime = model.PerformTime;
                }
                task.PerformTime = model.PerformTime;
            }
            // Only the fields the build log supplies are overwritten; null fields keep their
            // stored values.
            if (model.Comments != null)
            {
                task.Comments = model.Comments;
            }
            // A PartId takes precedence over a PartName. Single quotes in the name are doubled so
            // it fits inside the quoted literal, and an unknown name only logs a warning and
            // leaves the part unchanged.
            if (model.PartId.HasValue)
            {
                task.PartId = model.PartId;
            }
            else if (!string.IsNullOrEmpty(model.PartName))
            {
                var partName = model.PartName.Replace("'", "''");
                var part = Part.SelectMany(_db, $"PartName = '{partName}'").FirstOrDefault();
                if (part != null)
                {
                    task.PartId = part.PartId;
                }
                else
                {
                    _log.LogWarning($"Part not found: {model.PartName}");
                }
            }

            task.Update();

            var operatorNames = "";

            // An Operators list is synced by set difference, as in UpdateTask. Failing that,
            // OperatorsNames is matched as one worker name that replaces every current assignment,
            // and an unknown name leaves the assignments untouched.
            if (model.Operators != null)
            {
                var newOperators = model.Operators;
                var oldOperators = TaskWorker.SelectMany(_db, $"TaskId={task.TaskId}").Select(z => z.WorkerId);
                var toPersist = newOperators.Except(oldOperators);
                var toDelete = oldOperators.Except(newOperators);

                foreach (var operatorID in toDelete)
                {
                    TaskWorker.Delete(_db, $"TaskId={task.TaskId} and WorkerId={operatorID}");
                }

                foreach (var operatorID in toPersist)
                {
                    var taskWorker = new TaskWorker(_db);
                    taskWorker.TaskId = task.TaskId;
                    taskWorker.WorkerId = operatorID;
                    taskWorker.Insert(_db);
                }

                operatorNames = model.Operators.Count() > 0 ? model.Operators.Select(x => Convert.ToString(x)).Aggregate((i, j) => i + ", " + j) : "";
            }
            else if (!string.IsNullOrEmpty(model.OperatorsNames))
            {
                var modelName = model.OperatorsNames.Replace("'","''");
                var worker = Worker.SelectMany(_db, $"WorkerName = '{modelName}'").FirstOrDefault();
                if (worker != null)
                {
                    var taskWorkers = TaskWorker.SelectMany(_db, $"TaskId = {task.TaskId}");
                    foreach (var taskWorker in taskWorkers)
                    {
                        taskWorker.Delete(_db);
                    }

                    var newTaskWorker = new TaskWorker(_db);
                    newTaskWorker.TaskId = task.TaskId;
                    newTaskWorker.WorkerId = worker.WorkerId;
                    newTaskWorker.Insert(_db);
                }
            }
            // Each metric is upserted on the pair TaskId plus MetricTypeId, so repeated reports
            // overwrite the value instead of adding rows.
            if (model.TaskMetrics != null && model.TaskMetrics.Count > 0)
            {
                model.TaskMetrics.ForEach(tM =>
                {
                    var existingMetric = TaskMetric.SelectMany(_db, $"TaskId = {task.TaskId} and MetricTypeId = {tM.MetricTypeId}").FirstOrDefault();
                    if (existingMetric == null)
                    {
                        existingMetric = new TaskMetric(_db);
                        existingMetric.TaskId = task.TaskId;
                        existingMetric.MetricTypeId = tM.MetricTypeId;
                        existingMetric.Value = tM.MetricValue;
                        existingMetric.Insert(_db);
                    }
                    else
                    {
                        existingMetric.Value = tM.MetricValue;
                        existingMetric.Update();
                    }
                });
            }

            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask, $" Root {root.RootName} | Component {componentType.ComponentTypeName} PerformTime {task.PerformTime}  Comments {task.Comments}  RemoveComments {task.RemoveComments} | PartId {task.PartId} | Quantity {task.Quantity}  Workers {operatorNames} by {source} ");
            Helpers.UpdateDressCache(_db, root.RootId, cacheFromTime);
            // The dress cache is refreshed from the earlier of the old and new perform times, and
            // tundish metrics from the task's final perform time, after all writes.
            Helpers.UpdateTundishMetrics(_db, root.RootId, task.PerformTime);

            return new ActionResponse { Success = true };
        }

        public ActionResponse UpdateTaskByNames(int taskGroupInstanceId, string componentTypeName, UpdateTaskFromBuildLog model, string source)
        {
            var componentTypeNameSql = componentTypeName?.Replace("'", "''");
            // A name with no matching component type ends in failure with a null Result, and no
            // task is looked up or created.
            var componentType = ComponentType.SelectMany(_db, $"ComponentTypeName = '{componentTypeNameSql}'").FirstOrDefault();
            if (componentType != null)
            {
                return UpdateTaskByParams(taskGroupInstanceId, componentType.ComponentTypeId, model, source);
            }
            return new ActionResponse { Success = false, Result = null };

        }


        public ActionResponse UpsertTaskMetric(int taskId, int metricTypeId, decimal? Value, string Source)
        {

            var task = TaskModel.SelectOne(_db, taskId);
            if (task == null)
            {
                return new ActionResponse { Success = false, Result = $"TaskId {taskId} Not found" };
            }
            var root = RootModel.SelectOne(_db, task.RootId);

            var metricType = MetricType.SelectOne(_db, metricTypeId);
            // A metric type is accepted only if its CalculationCode is "T" and it belongs to the
            // same root type as the task's root.
            if (metricType == null || metricType.CalculationCode != "T" || metricType.RootTypeId != root.RootTypeId)
            {
                return new ActionResponse { Success = false, Result = $"MetricTypeId {metricTypeId} not allowed" };
            }

            // The lookup uses both keys. When no row exists, a new object is filled in so the
            // insert or delete below has its keys set.
            var taskMetric = TaskMetric.SelectOne(_db, taskId, metricTypeId);
            if ( taskMetric == null)
            {
                taskMetric = new TaskMetric(_db);
                taskMetric.TaskId = taskId;
                taskMetric.MetricTypeId = metricTypeId;

            }

            // A value is inserted or updated, while a null value deletes the metric. The root
            // event below is logged in both cases.
            if (Value.HasValue)
            {
                taskMetric.Value = Value.GetValueOrDefault();
                taskMetric.InsertOrUpdate(_db);
            }
            else
            {
                taskMetric.Delete();
            }
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask, $" Root {root.RootName} | Task {taskId} | ComponentTypeId {task.ComponentTypeId} | Metric {metricTypeId} reported by {Source} ");
            return new ActionResponse { Success = true, Result = null };
        }

    }
}
