/*
 * Read-only endpoints under task-groups list task groups or fetch one by id through TaskGroupDAL.
 * Each runs a permission check first, and both pass an optional rootTypeId query filter to the
 * DAL.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// The route is fixed to task-groups rather than taken from the class name.
/// </summary>
[ApiController]
[Route("task-groups")]
public class TaskGroupController : ControllerWithLogs
{
    private readonly TaskGroupDAL _data;

    // Constructor for dependency injection
    public TaskGroupController(ILogger<TaskGroupController> logger, TaskGroupDAL data, IExecutionService executionService)
    {
        this.executionService = executionService;
        this.log = logger;
        this._data = data;
    }

    [Authorize]
    [HttpGet("")]
    public IActionResult Index([FromQuery] int? rootTypeId)
    {
        try
        {
            var response = this.HasPermission("TaskGroup.Index");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // rootTypeId is null when the query parameter is absent, and that null goes to the DAL
            // unchanged.
            return Ok(this._data.getTaskGroups(rootTypeId));
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{taskGroupId}")]
    public IActionResult show(int taskGroupId, [FromQuery] int? rootTypeId)
    {
        try
        {
            var response = this.HasPermission("TaskGroup.GetById");
            if (!response.Value)
            {
                return Unauthorized(new { error = response.Message });
            }

            // Uses the same optional filter as Index, applied to the lookup of a single group.
            return Ok(this._data.getTaskGroupById(taskGroupId, rootTypeId));
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }
}
