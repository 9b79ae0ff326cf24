/*
 * Serves worker types under the WorkerType route; every action checks a WorkerType.* permission
 * through HasPermission and then calls one WorkerTypeDAL method. Reads answer 200 with the DAL's
 * data, while create, update and delete hand the caller's user name to the DAL and answer 200 or
 * 400 according to the Success flag of the returned ActionResponse. Exceptions inside an action go
 * to the inherited Problem overload.
 */
using MES.Framework.API.REF.FormModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.DatabaseContexts;
using SYTENEX.REF.Properties;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class WorkerTypeController : ControllerWithLogs
{
    //
    // GET: /workertype/
    private readonly WorkerTypeDAL _data;

    /// <summary>
    /// Fills the inherited executionService and log fields besides the DAL, so they are set before
    /// any action is served.
    /// </summary>
    public WorkerTypeController(ILogger<WorkerTypeController> logger, WorkerTypeDAL dataAccess,
        IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _data = dataAccess;
    }

    [Authorize]
    [HttpGet()]
    public IActionResult Index()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "WorkerType.Index");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_data.getWorkerTypes());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// workerTypeId carries no int constraint, so a non-numeric path segment still selects this
    /// route, fails model binding and receives the ApiController attribute's automatic 400.
    /// </summary>
    [Authorize]
    [HttpGet("{workerTypeId}")]
    public IActionResult Show(int workerTypeId, [FromQuery] string with = "")
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "WorkerType.GetById");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            // Splitting on commas turns with=a,b into ["a", "b"] for GetWorkerTypeById; the
            // default empty string becomes [""], a single empty entry, not an empty array.
            return Ok(_data.GetWorkerTypeById(workerTypeId, with.Split(",")));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpPatch("{workerTypeId}")]
    public IActionResult Update(int workerTypeId, [FromBody] UpdateWorkerTypeModel model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "WorkerType.Update");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.UpdateWorkerType(workerTypeId, model, GetUserName());
            // Checks for success first, the opposite order to create and delete, with the same
            // result: 200 when Success is true and 400 with the ActionResponse otherwise.
            if (result.Success == true) return Ok(result);

            return BadRequest(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpPost]
    public IActionResult CreateWorkerType([FromBody] CreateWorkerTypeModel model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "WorkerType.Create");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.AddWorkerType(model, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// No template is given, so the id is taken from the query string, as in DELETE
    /// /WorkerType?workerTypeId=2.
    /// </summary>
    [Authorize]
    [HttpDelete()]
    public IActionResult DeleteWorkerTypeById(int workerTypeId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "WorkerType.Delete");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.DeleteWorkerType(workerTypeId, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
