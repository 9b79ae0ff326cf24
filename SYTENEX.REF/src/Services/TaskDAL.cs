/*
 * Maintenance tasks are read, created, updated and deleted over one database connection that the
 * instance opens when it is built and closes in Dispose. Filters are built as text and passed to
 * the model classes' SelectOne and SelectMany. Update paths share one order: change the task row,
 * reconcile its worker links by set difference, write a root event, then refresh cached figures
 * from a perform time. FirstOrCreateTask and UpdateTaskByParams fall back to CreateTask when no
 * row matches. UpdateTaskByNames resolves a component name and hands off to UpdateTaskByParams.
 */
using CommonLibrary.Database;  // Namespace for the CommonLibrary Database access
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using MES.Framework.API.REF.FormModels;
using SYTENEX.REF.Models;
using WELSAVAN.Core.API.Models;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using static Microsoft.AspNetCore.Http.StatusCodes;
using bravilor;

namespace SYTENEX.REF.Services
{
    public class TaskDAL : IDisposable
    {
        /// <summary>
        /// Owned by this instance: opened in the constructor and disposed in Dispose, so no method
        /// should be called after Dispose.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        /// <summary>
        /// Typed with the RootDAL category; here it only records a missing part name in
        /// UpdateTaskByParams.
        /// </summary>
        private readonly ILogger<RootDAL> _log;
        /// <summary>
        /// Used only by UpdateTask, to find which task group instance a new perform time falls
        /// into.
        /// </summary>
        private readonly TaskGroupInstanceDAL _taskGroupInstanceDAL;

        public void Dispose()
        {
            _db.Dispose();
        }

        public TaskDAL(ILogger<RootDAL> logger, IConfiguration configuration, TaskGroupInstanceDAL taskGroupInstanceDAL)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _taskGroupInstanceDAL = taskGroupInstanceDAL;
            // The "REF" connection is opened eagerly, so just building the object opens a
            // connection even if no method is ever called.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getTasks()
        {
            // No filter and TaskId DESC ordering, so the newest ids come first; 200 is passed as
            // the last argument of the query.
            return Models.Task.SelectMany(_db, "", "TaskId DESC", 200);
        }

        /// <summary>
        /// A task is keyed by the triple of task group instance, root and component type. In both
        /// branches Result carries a TaskId, so callers need not know whether the row already
        /// existed. If several rows match, the first one returned is used.
        /// </summary>
        public ActionResponse FirstOrCreateTask(CreateTaskModel model, string source)
        {
            var response = new ActionResponse();

            // Verificar si ya existe la task
            Models.Task task = Models.Task.SelectMany(_db, $"TaskGroupInstanceId = {model.tgiId} and RootId = {model.rootId} and ComponentTypeId = {model.componentTypeId}")
                .FirstOrDefault();

            if (task == null)
            {
                // Si no existe, crearla
                 response = CreateTask(model, source); // Usamos la respuesta si es necesario
            }
            else
            {
                // Usamos la respuesta si el Task ya existe
                response = new ActionResponse
                {
                    Success = true,
                    Result = task.TaskId
                };
            }
            return response;
        }


        /// <summary>
        /// Returns an ActionResponse even though the declared type is object. relationships must
        /// not be null, because Contains is called on it directly.
        /// </summary>
        public object GetTaskById(int taskId, string[] relationships)
        {
            Models.Task task = Models.Task.SelectOne(_db, taskId);
            if (task == null)
            {
                return new ActionResponse { Success = false, Result = $"TaskId = {taskId} not found" };
            }
            // Round-tripping through JSON turns the typed task into an ExpandoObject, so the Part,
            // Template and Workers properties can be attached at run time.
            dynamic taskResponse = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(task));
            if (relationships.Contains("part"))
            {
                if (taskResponse.PartId != null)
                {
                    // First throws if no vPart row has this PartId; the null check above only
                    // covers a task with no part.
                    vPart part = vPart.SelectMany(_db, $"PartId = {taskResponse.PartId}").First();
                    taskResponse.Part = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(part));

                }
            }
            // The template is attached only when the task has a PartId. It is found through the
            // instance's TaskGroupId together with the task's ComponentTypeId.
            if (relationships.Contains("template") && taskResponse.PartId != null)
            {
                TaskGroupInstance taskGroupInstance = TaskGroupInstance.SelectMany(_db, $"TaskGroupInstanceId={task.TaskGroupInstanceId}").FirstOrDefault();
                if (taskGroupInstance != null)
                {
                    TaskTemplate taskTemplate = TaskTemplate.SelectMany(_db, $"TaskGroupId={taskGroupInstance.TaskGroupId} and ComponentTypeId={task.ComponentTypeId}").FirstOrDefault();
                    if (taskTemplate != null)
                        taskResponse.Template = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(taskTemplate));
                }
            }
            if (relationships.Contains("workers"))
            {
                // Ids are turned into strings so they can be joined into an IN list: ids 3 and 7
                // give "WorkerId in ( 3 , 7 )".
                List<string> workerIds = TaskWorker.SelectMany(_db, $"TaskId = {taskId}").Select(wt => Convert.ToString(wt.WorkerId)).ToList();

                // An empty id list is handled separately so the query is never built with an empty
                // IN list.
                if (workerIds.Count > 0)
                {
                    List<Worker> workers = Worker.SelectMany(_db, "WorkerId in ( " + string.Join(" , ", workerIds) + " )").ToList();
                    taskResponse.Workers = workers;
                }
                else
                {
                    // An empty list instead of leaving the property unset, so Workers is always
                    // present in the result when it was requested.
                    taskResponse.Workers = new ArrayList();
                }

                
            }
            return new ActionResponse { Success = true, Result = taskResponse };
        }


        /// <summary>
        /// Replaces the editable fields wholesale: a null comment, part or quantity in the model
        /// clears the stored value. The perform time goes through the cycle check first. Nothing is
        /// saved when a check fails.
        /// </summary>
        public ActionResponse UpdateTask(int taskId,UpdateTaskModel model, string source)
        {
            Models.Task task = Models.Task.SelectOne(_db, taskId);
            // performUpdate is the earliest time from which cached figures are rebuilt after the
            // change.
            DateTime? performUpdate = model.PerformTime ?? task?.PerformTime; //  para omitir el null
            if (task == null){
                return new ActionResponse { 
                    Success= false, 
                    Result = $"TaskId {taskId} not found" }; 
            }
            Models.Root root = Root.SelectOne(_db, task.RootId);
            if (root == null){
                return new ActionResponse {
                    Success = false,
                    Result = $"TaskId {taskId} root not found"
                };
            }
            // The cycle check runs only when the task already has a perform time and the model
            // sends a different one. A null model time in that case moves the task to
            // DateTime.Now.
            if (task.PerformTime != null && model.PerformTime != task.PerformTime)
            {
                DateTime old_performtime = task.PerformTime.Value;
                task.PerformTime = model.PerformTime != null ? model.PerformTime.Value : DateTime.Now;
                // The cache rebuild starts at the earlier of the two times. Moving from 10:00 to
                // 08:00 gives 08:00, and moving from 10:00 to 12:00 gives 10:00.
                performUpdate = task.PerformTime < old_performtime ? task.PerformTime.Value : old_performtime;

                 // Nuevas reglas de validacion  2488  2489
                var TaskGroupInstanceOld = SYTENEX.REF.Models.TaskGroupInstance.SelectOne(_db, task.TaskGroupInstanceId.Value);
                // Both rejections below return before task.Update, so the perform time changed in
                // memory is never written.
                var newTaskGroupInstance = _taskGroupInstanceDAL.GetFirstTGI(TaskGroupInstanceOld.RootId, task.PerformTime.Value, TaskGroupInstanceOld.TaskGroupInstanceId);
                if (newTaskGroupInstance == null)
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"TaskId {taskId} moved to {task.PerformTime} has no TGI"
                    };
                }

                if (newTaskGroupInstance.TaskGroupInstanceId != TaskGroupInstanceOld.TaskGroupInstanceId)
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Perform Time {task.PerformTime} does not belong to this TGI"
                    };
                }
              

            }
            else
            {
                // No check is needed here. Either the task had no perform time, so it takes the
                // model's time (or null), or the time did not change.
                task.PerformTime = performUpdate;
            }

            task.Comments = model.installComments;
            task.RemoveComments = model.RemoveComments;
            task.PartId = model.Part;
            task.Quantity = (double?)model.Quantity;
            // The task row is saved before the worker links, so a failure while changing workers
            // leaves the new field values in place.
            task.Update();
            // Update Workers
            var currentWorkers = SYTENEX.REF.Models.TaskWorker.SelectMany(_db, $"TaskId={taskId}").Select(z => z.WorkerId);


            // Except gives distinct set differences. With current workers {1, 2} and Operators {2,
            // 3}, worker 1 is removed and worker 3 is inserted. model.Operators must not be null.
            var toInsert = model.Operators.Except(currentWorkers);
            var toRemove = currentWorkers.Except(model.Operators);

            foreach (var workerToRemove in toRemove)
            {
                TaskWorker.Delete(_db, $"TaskId={taskId} and WorkerId={workerToRemove}");
            }
            foreach (var workerToInsert in toInsert)
            {
                TaskWorker t = new TaskWorker(_db);
                t.TaskId = taskId;
                t.WorkerId = workerToInsert;
                t.Insert(_db);
            }

            // Aggregate throws on an empty sequence, hence the count check. Operators 4 and 9 give
            // "4, 9" for the event text.
            var operatorsN = model.Operators.Count() > 0 ? model.Operators.Select(x => Convert.ToString(x)).Aggregate((i, j) => i + ", " + j) : "";

            Helpers.UpdateDressCache(_db, root.RootId, performUpdate);
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask,
                $" Root {root.RootName} | ComponentTypeId {task.ComponentTypeId} | PerformTime {task.PerformTime} | Comments {task.Comments} | RemoveComments {task.RemoveComments} | PartId {task.PartId} | Quantity {task.Quantity} | Workers {operatorsN} reported by {source} ");


            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// The new task's perform time is the creation timestamp of its task group instance, so
        /// model.tgiId is expected to name an existing instance. Unlike the update paths, no cached
        /// figures are refreshed here.
        /// </summary>
        public ActionResponse CreateTask(CreateTaskModel model,string source)
        {
            var TaskGroupInstance = SYTENEX.REF.Models.TaskGroupInstance.SelectOne(_db, model.tgiId);

            Models.Task task = new Models.Task(_db);
            task.TaskGroupInstanceId = model.tgiId;
            task.ComponentTypeId = model.componentTypeId;
            task.RootId = model.rootId;
            task.PerformTime = TaskGroupInstance.CreationTimestamp;

            var result = task.Insert();
            Root root = Root.SelectOne(_db, task.RootId);
            ComponentType ct = ComponentType.SelectOne(_db, task.ComponentTypeId);
            // Creation is logged with the UpdateTask event type, the same type the updates use.
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask,
                $" Task created: Root {root.RootName} changed/repair Component {ct.ComponentTypeName}  by {source} ");


            // Identity32 is the new TaskId, which UpdateTaskByParams reads back to load the row it
            // just created.
            return new ActionResponse { Success = true, Result = result.Identity32 };
        }

        /// <summary>
        /// Dependent rows go first (worker links, metrics, cache rows for this TaskId), so the task
        /// row is removed last. The cache is then rebuilt from the deleted task's perform time.
        /// </summary>
        public ActionResponse DeleteTask(int taskId, string source)
        {
            var task = Models.Task.SelectOne(_db, taskId);
            if (task != null)
            {
                var root = SYTENEX.REF.Models.Root.SelectOne(_db, task.RootId);
                var performUpdate = task.PerformTime;

                TaskWorker.Delete(_db, $"TaskId = {taskId}");
                var taskMetric = TaskMetric.SelectMany(_db, $"TaskId = {taskId}");
                foreach (TaskMetric q in taskMetric)
                {
                    q.Delete();
                }

                _db.Execute($"DELETE FROM REF.DressCache where TaskId = {task.TaskId}");
                bool result = task.Delete();
                // The rebuild runs whether or not the delete succeeded. It takes its RootId from
                // the task.
                Helpers.UpdateDressCache(_db, task.RootId, performUpdate);
                if (result)
                {
                    return new ActionResponse
                    {
                        Success = true,
                        Result = "The task was deleted successfully"
                    };
                }
                else
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = "The task couldn't be deleted."
                    };
                }

            }
            else
            {
                return new ActionResponse { Success= false, Result = $"The task #{taskId} does not exist." };
            }

        }

        /// <summary>
        /// A partial update: only the values present in the model are applied, unlike UpdateTask.
        /// The task is found by task group instance and component type alone. When no task exists
        /// it is created under the instance's root.
        /// </summary>
        public ActionResponse UpdateTaskByParams(int taskGroupInstanceId, int componentTypeId, UpdateTaskFromBuildLog model,string source){
            Models.Task? task = Models.Task.SelectMany(_db, $"TaskGroupInstanceId = {taskGroupInstanceId} and ComponentTypeId = {componentTypeId}").FirstOrDefault();
            
            if(task == null){
                var tgi = TaskGroupInstance.SelectOne(_db, taskGroupInstanceId);
                var createdTaskResponse = CreateTask(new CreateTaskModel
                {
                    componentTypeId = componentTypeId,
                    rootId = tgi.RootId,
                    tgiId = taskGroupInstanceId
                },
                source);

                if (createdTaskResponse.Success) {
                    // Result is cast back to int because CreateTask returns the new id boxed.
                    task = Models.Task.SelectOne(_db, (int)createdTaskResponse.Result);
                }
                else
                {
                    return new ActionResponse { Success = false, Result = "Task not found and couldn't be created" };
                }  
            }
            var root = Root.SelectOne(_db, task.RootId);
            var componentType = ComponentType.SelectOne(_db, task.ComponentTypeId);
            var cacheFromTime = task.PerformTime;
            if(model.PerformTime.HasValue)
                task.PerformTime = model.PerformTime.Value;
            if(cacheFromTime == null || task.PerformTime < cacheFromTime)
                cacheFromTime = task.PerformTime;
            if(model.Comments != null)
                task.Comments = model.Comments;
            // An explicit PartId wins over PartName. A name with no matching part is logged and
            // leaves the current part unchanged.
            if(model.PartId.HasValue)
                task.PartId = model.PartId;
            else
            {
                if(!string.IsNullOrEmpty(model.PartName)){
                    // Single quotes are doubled because the name is placed inside a quoted text
                    // filter.
                    var part = Part.SelectMany(_db, "PartName = '"+model.PartName.Replace("'", "''")+"'").FirstOrDefault();
                    if(part != null)
                        task.PartId = part.PartId;
                    else{
                        _log.LogWarning("Part not found: "+ model.PartName);
                    }
                }
            }
            task.Update();
            // Update Workers
            string operatorsN = "";
            // An Operators list takes precedence over OperatorsNames. In that list branch the
            // links are reconciled exactly as in UpdateTask.
            if(model.Operators != null){
                var currentWorkers = TaskWorker.SelectMany(_db, $"TaskId={task.TaskId}").Select(z => z.WorkerId);
                var toInsert = model.Operators.Except(currentWorkers);
                var toRemove = currentWorkers.Except(model.Operators);

                foreach (var workerToRemove in toRemove)
                {
                    TaskWorker.Delete(_db, $"TaskId={task.TaskId} and WorkerId={workerToRemove}");
                }
                foreach (var workerToInsert in toInsert)
                {
                    TaskWorker t = new TaskWorker(_db);
                    t.TaskId = task.TaskId;
                    t.WorkerId = workerToInsert;
                    t.Insert(_db);
                }
            
                operatorsN = model.Operators.Count() > 0 ? model.Operators.Select(x => Convert.ToString(x)).Aggregate((i, j) => i + ", " + j) : "";
            }
            else if(!string.IsNullOrEmpty(model.OperatorsNames)){
                var operatorsName = model.OperatorsNames.Replace("'", "''");
                var worker = Worker.SelectMany(_db, "WorkerName = '"+operatorsName+"'").FirstOrDefault();

                if(worker != null){
                    var currentWorkers = TaskWorker.SelectMany(_db, $"TaskId = {task.TaskId}");
                    foreach (TaskWorker tw in currentWorkers)
                        tw.Delete(_db);

                    TaskWorker t = new TaskWorker(_db);
                    t.TaskId = task.TaskId;
                    t.WorkerId = worker.WorkerId;
                    t.Insert(_db);
                }
            }
            // Metrics 
            if(model.TaskMetrics != null && model.TaskMetrics.Count > 0)
            {
                // One row per metric type and task: an existing row gets the new value, a missing
                // one is inserted. Sending metric type 5 twice leaves the last value sent.
                model.TaskMetrics.ForEach(tM => {
                    var tMetric = TaskMetric.SelectMany(_db, $"TaskId = {task.TaskId} and MetricTypeId = {tM.MetricTypeId}").FirstOrDefault();
                    if(tMetric == null){
                        tMetric = new TaskMetric(_db);
                        tMetric.TaskId = task.TaskId;
                        tMetric.MetricTypeId = tM.MetricTypeId;
                        tMetric.Value = tM.MetricValue;
                        tMetric.Insert(_db);
                    }
                    else
                    {
                        tMetric.Value = tM.MetricValue;
                        tMetric.Update();
                    }  
                });
            }

            // The event is written before the cache refresh. Only this path also recalculates the
            // tundish metrics from the task's perform time.
            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UpdateTask,
            $" Root {root.RootName} | Component {componentType.ComponentTypeName} PerformTime {task.PerformTime}  Comments {task.Comments}  RemoveComments {task.RemoveComments} | PartId {task.PartId} | Quantity {task.Quantity}  Workers {operatorsN} by {source} ");


            Helpers.UpdateDressCache(_db, root.RootId, cacheFromTime);
            Helpers.UpdateTundishMetrics(_db, root.RootId, task.PerformTime);


            return new ActionResponse { Success = true, Result = null };
        }

        public ActionResponse UpdateTaskByNames(int taskGroupInstanceId, string componentTypeName, UpdateTaskFromBuildLog model,string source){
            // Quotes are doubled for the same reason as part names above.
            ComponentType? component = ComponentType.SelectMany(_db, "ComponentTypeName = '"+componentTypeName?.Replace("'", "''")+"'").FirstOrDefault();
            if(component != null){
                return UpdateTaskByParams(taskGroupInstanceId, component.ComponentTypeId, model, source);
            }

            // An unknown component name yields Success false with a null Result rather than a
            // message.
            return new ActionResponse { Success = false, Result = null };
        }

        /// <summary>
        /// For TaskMetric that are not part of the task relationship object, this endpoint is to save their data
        /// <list type="bullet">
        /// <li> TaskId: id of the task to add/update a metric </li>
        /// <li> metricTypeId: metric to save </li>
        /// <li> Value: metric value to save, send null to delete the metric </li>
        /// <li> Source?: Programme that Updates/inserts the task metric </li>
        /// </list>
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="metricTypeId"></param>
        /// <param name="Value"></param>
        /// <param name="Source"></param>
        /// <returns></returns>
        public ActionResponse UpsertTaskMetric(int taskId, int metricTypeId, decimal? Value, string Source)
        {

            Models.Task t = Models.Task.SelectOne(_db, taskId);
            if (t == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"TaskId {taskId} Not found"
                };
            }
            Models.Root r = Root.SelectOne(_db, t.RootId);
            var metricType = MetricType.SelectOne(_db, metricTypeId);
            // Only metric types with calculation code "T" are accepted, and only when they belong
            // to the same root type as the task's root.
            if(metricType == null || metricType.CalculationCode != "T" || metricType.RootTypeId != r.RootTypeId){
                return new ActionResponse
                {
                    Success = false,
                    Result = $"MetricTypeId {metricTypeId} not allowed"
                };
            }
            // When no row exists, an unsaved metric is prepared with its key so the branches below
            // can save it or delete it.
            TaskMetric tm = TaskMetric.SelectOne(_db, taskId, metricTypeId);
            if (tm == null)
            {
                tm = new TaskMetric(_db);
                tm.TaskId = taskId;
                tm.MetricTypeId = metricTypeId;
            }
            if (Value != null)
            {
                tm.Value = (decimal)Value;
                // InsertOrUpdate lets one call cover both a brand-new metric and a changed value.
                tm.InsertOrUpdate(_db);
            }
            else                    //  delete the metric
            {
                tm.Delete();
            }   
            // The event is logged for deletions as well as saves, and it does not record the
            // value.
            Helpers.LogRootEvent(_db, r, RootEventTypeEnum.UpdateTask,
            $" Root {r.RootName} | Task {taskId} | ComponentTypeId {t.ComponentTypeId} | Metric {metricTypeId} reported by {Source} ");
            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }
    }
}
