/*
 * Serves task group instances under task-group-instance: listing, reading one with or without its
 * tasks, creating by ids or by names, and changing location. It also has two preview-and-apply
 * pairs, one for bulk operator changes and one for moving an instance to another task group. Each
 * action runs a permission check, returns 401 with its message when denied, and hands exceptions
 * to Problem. Most writes map the DAL response to 200 or 400 by its Success flag, but ChangeAll
 * and the location update always return the DAL result with 200. TaskDAL is held only to be passed
 * into ChangeAll.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("task-group-instance")]
public class TaskGroupInstanceController : ControllerWithLogs
{
    private readonly TaskDAL _taskDal;
    /// <summary>
    /// Every action in this controller calls this data-access object.
    /// </summary>
    private readonly TaskGroupInstanceDAL _tgiDal;

    // Constructor for dependency injection
    public TaskGroupInstanceController(ILogger<TaskGroupInstanceController> logger, TaskGroupInstanceDAL dataAccess, TaskDAL taskDal, IExecutionService execService)
    {
        this.log = logger;
        this._tgiDal = dataAccess;
        this._taskDal = taskDal;
        executionService = execService;
    }

    [Authorize]
    [HttpGet("")]
    public IActionResult Index()
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.Index");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            return Ok(_tgiDal.getTaskGroupInstances());
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{tgiId}")]
    public IActionResult Show(int tgiId, [FromQuery] string with = "")
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.GetById");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            return Ok(_tgiDal.GetTaskGroupInstanceById(tgiId));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{tgiId}/tasks")]
    public IActionResult ShowWithTasks(int tgiId)
    {
        try
        {
            // Reuses the GetById permission key, so any caller allowed to read an instance may
            // also list its tasks.
            var response = this.HasPermission("TaskGroupInstance.GetById");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            return Ok(_tgiDal.GetTgiTasks(tgiId));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{tgiId}/preview-change-all")]
    public IActionResult PreviewChangeAll(int tgiId)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.GetPreviewOfChangeAllForTgis");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // Read-only counterpart of change-all for the same tgiId.
            return Ok(_tgiDal.GetPreviewOfChangeAllForTgis(tgiId));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPost("{tgiId}/change-all")]
    public IActionResult ChangeAll(int tgiId, [FromForm] string operatorsCSV)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.ChangeAll");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // operatorsCSV arrives as a single form field and is passed along with the caller's
            // name and the TaskDAL instance.
            return Ok(_tgiDal.ChangeAll(tgiId, operatorsCSV, GetUserName(), _taskDal));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPatch("{tgiId}")]
    public IActionResult Update(int tgiId, [FromForm] int? locationId)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.Update");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // A missing form value binds locationId to null, which is passed on as is.
            return Ok(_tgiDal.UpdateTaskGroupInstanceLocation(tgiId, locationId));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPost("")]
    public IActionResult Store([FromBody] InsertTaskGroupInstanceModel model)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.Create");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // Only these four body fields are forwarded, as separate arguments.
            var actionResponse = _tgiDal.CreateOrFirstTGI(model.taskGroupId, model.rootId, model.locationId, model.timestamp);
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
    [HttpPost("by-names")]
    public IActionResult CreateByNames([FromBody] InsertTGIByNamesModel model)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.CreateByNames");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // Unlike Store, this passes the whole model to the DAL; failures are logged with the
            // model and the DAL's Result before the 400.
            var actionResponse = _tgiDal.CreateTGIFromNamesAndTimestamp(model);
            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            this.log.LogError($"CreateByNames FAILED: {model} | {actionResponse.Result}");

            return BadRequest(actionResponse);
        }
        catch (Exception ex)
        {
            this.log.LogError(ex, $"CreateByNames FAILED: {model}");
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{tgiId}/preview-task-group-change")]
    public IActionResult PreviewTaskGroupChange(int tgiId, [FromQuery] int newTaskGroupId)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.PreviewTaskGroupChange");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }
            
            // newTaskGroupId is a non-nullable int from the query string, so an omitted value
            // binds as 0.
            var actionResponse = _tgiDal.PreviewTaskGroupChange(tgiId, newTaskGroupId);
            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            return BadRequest(actionResponse);
        }
        catch (Exception ex)
        {
            this.log.LogError(ex, $"PreviewTaskGroupChange failed for TGI {tgiId}");
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPatch("{tgiId}/task-group")]
    public IActionResult ChangeTaskGroup(int tgiId, [FromBody] ChangeTaskGroupModel model)
    {
        try
        {
            var response = this.HasPermission("TaskGroupInstance.ChangeTaskGroup");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }
            
            var userName = this.GetUserName();
            // Takes the same target id as the preview plus a reason and a list of task ids to
            // delete, all from the JSON body, together with the caller's name.
            var actionResponse = _tgiDal.ChangeTaskGroup(tgiId, model.NewTaskGroupId, model.Reason, userName, model.TaskIdsToDelete);
            if (actionResponse.Success)
            {
                return Ok(actionResponse);
            }

            return BadRequest(actionResponse);
        }
        catch (Exception ex)
        {
            // Logged with the instance id before Problem, as in the preview action.
            this.log.LogError(ex, $"ChangeTaskGroup failed for TGI {tgiId}");
            return Problem(ex);
        }
    }
}
