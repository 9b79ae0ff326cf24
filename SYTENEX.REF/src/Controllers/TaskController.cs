/*
 * Exposes HTTP endpoints under the Task route to list, read, create, update and delete tasks and
 * to upsert task metrics, all through TaskDAL. Every action has the same shape. It calls
 * HasPermission with its own key and returns 401 with the returned message when access is denied.
 * Otherwise it makes one DAL call, and any thrown exception is handed to Problem. Write actions
 * also read the caller's name through GetUserName and pass it to the DAL with the request data.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// [ApiController] makes a request whose model fails validation return 400 before the action runs,
/// and the [controller] token resolves the route prefix to Task.
/// </summary>
[ApiController]
[Route("[controller]")]
public class TaskController : ControllerWithLogs
{
    /// <summary>
    /// This is the single data-access dependency, and every endpoint here reads or writes through
    /// it.
    /// </summary>
    private readonly TaskDAL _taskDal;

    // Constructor for dependency injection
    public TaskController(ILogger<TaskController> logger, TaskDAL dataAccess, IExecutionService executionService)
    {
        // These fields are declared on the base class; log is used below to record failed updates
        // by params and by names.
        this.executionService = executionService;
        this.log = logger;
        this._taskDal = dataAccess;
    }

    [Authorize]
    [HttpGet("")]
    public IActionResult Index()
    {
        try
        {
            // Value is the allow/deny flag and Message is the text sent back in the 401 body; each
            // action passes its own key, here Task.Index.
            var response = this.HasPermission("Task.Index");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            return Ok(_taskDal.getTasks());
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{taskId}")]
    public IActionResult Show(int taskId, [FromQuery] string with = "")
    {
        try
        {
            var response = this.HasPermission("Task.GetById");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // with is a comma-separated list, so "a,b" becomes ["a","b"], while the default empty
            // string still yields a one-element array holding "", not an empty array.
            return Ok(_taskDal.GetTaskById(taskId, with.Split(",")));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    // CREATE, UPDATE & DELETES
    [Authorize]
    [HttpPost]
    public IActionResult Create([FromBody] CreateTaskModel model)
    {
        try
        {
            var response = this.HasPermission("Task.Create");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // set userName
            var userName = this.GetUserName();

            // The same response object is the body on both success (200) and failure (400), so
            // callers can read its details either way.
            var actionResponse = _taskDal.CreateTask(model, userName);
            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            return BadRequest(actionResponse);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPatch("{taskId}")]
    public IActionResult Update(int taskId, [FromBody] UpdateTaskModel model)
    {
        try
        {
            var response = this.HasPermission("Task.Update");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // set userName
            var userName = this.GetUserName();

            var actionResponse = _taskDal.UpdateTask(taskId, model, userName);
            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            return BadRequest(actionResponse);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    /// <summary>
    /// Shares the PATCH verb with Update but has no id segment; it finds the task by the
    /// taskGroupInstanceId and componentTypeId query values and reads the change from the JSON
    /// body.
    /// </summary>
    [Authorize]
    [HttpPatch("")]
    public IActionResult UpdateTaskByParams([FromQuery] int taskGroupInstanceId, [FromQuery] int componentTypeId,
        [FromBody] UpdateTaskFromBuildLog model)
    {
        try
        {
            var response = this.HasPermission("Task.UpdateByParams");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // set userName
            var userName = this.GetUserName();

            var actionResponse = _taskDal.UpdateTaskByParams(taskGroupInstanceId, componentTypeId, model,
                userName);

            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            // Only failures are logged, with both lookup keys, the model's string form and the
            // DAL's Result, so a rejected update can be traced.
            this.log.LogError($"TaskController/updateByParams FAILED: tgiId {taskGroupInstanceId} | ctypeId {componentTypeId} | {model} | {actionResponse.Result}");
            return BadRequest(actionResponse);
        }
        catch (Exception e)
        {
            this.log.LogError(e, $"TaskController/updateByParams FAILED: tgiId {taskGroupInstanceId} | ctypeName {componentTypeId} | {model}");
            return Problem(e);
        }
    }

    /// <summary>
    /// The literal by-names segment outranks the {taskId} template in attribute routing, so PATCH
    /// Task/by-names reaches this action. It finds the task by component type name and reads the
    /// model from form fields rather than a JSON body.
    /// </summary>
    [Authorize]
    [HttpPatch("by-names")]
    public IActionResult UpdateTaskByNames([FromQuery] int tgiId, [FromQuery] string componentTypeName,
        [FromForm] UpdateTaskFromBuildLog model)
    {
        try
        {
            var response = this.HasPermission("Task.UpdateByNames");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // set userName
            var userName = this.GetUserName();

            var actionResponse = _taskDal.UpdateTaskByNames(tgiId, componentTypeName, model,
                userName);

            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            this.log.LogError($"TaskController/Update/by-names FAILED: tgiId {tgiId} | ctypeName {componentTypeName} | {model} | {actionResponse.Result}");
            return BadRequest(actionResponse);
        }
        catch (Exception e)
        {
            this.log.LogError(e,
                $"TaskController/Update/by-names FAILED: tgiId {tgiId} | ctypeName {componentTypeName} | {model}");
            return Problem(e);
        }
    }

    [Authorize]
    [HttpDelete("{taskId}")]
    public IActionResult DeleteTask(int taskId)
    {
        try
        {
            var response = this.HasPermission("Task.Delete");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // set userName
            var userName = this.GetUserName();

            var actionResponse = _taskDal.DeleteTask(taskId, userName);
            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            return BadRequest(actionResponse);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    /// <summary>
    /// With no binding attributes, taskId, metricTypeId and value are bound from the query string;
    /// value is nullable, so an omitted value reaches the DAL as null.
    /// </summary>
    [Authorize]
    [HttpPatch("task-metric")]
    public IActionResult UpsertTaskMetric(int taskId, int metricTypeId, decimal? value)
    {
        try
        {
            var response = this.HasPermission("Task.UpsertMetrics");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // set userName
            var userName = this.GetUserName();

            var actionResponse = _taskDal.UpsertTaskMetric(taskId, metricTypeId, value, userName);

            // Checks for failure first, the reverse of the other actions, but maps to the same
            // 400/200 outcome.
            if (!actionResponse.Success)
            {
                return BadRequest(actionResponse);
            }

            return Ok(actionResponse);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }
}
