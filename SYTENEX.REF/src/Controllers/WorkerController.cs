/*
 * Serves worker records under the Worker route, checking a Worker.* permission through
 * HasPermission before each call to WorkerDAL. Reads return the DAL result with 200; create,
 * update and delete pass the caller's user name along and map the returned ActionResponse to 200
 * or 400 by its Success flag. Exceptions thrown inside an action are passed to the inherited
 * Problem overload.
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
public class WorkerController : ControllerWithLogs
{
    //
    // GET: /worker/
    private readonly WorkerDAL _data;

    /// <summary>
    /// Sets the inherited executionService and log fields as well as the DAL, so all three are in
    /// place before any action runs.
    /// </summary>
    public WorkerController(ILogger<WorkerController> logger, WorkerDAL dataAccess, IExecutionService executionService)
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
            HasPermissionResponse permission = HasPermission(key: "Worker.Index");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_data.getWorkers());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Without an int constraint on workerId, a non-numeric segment still matches and then fails
    /// binding, and the ApiController attribute replies with 400 before the action body runs.
    /// </summary>
    [Authorize]
    [HttpGet("{workerId}")]
    public IActionResult Show(int workerId, [FromQuery] string with = "")
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Worker.GetById");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            // Comma splitting of with: with=x,y gives ["x", "y"] for GetWorkerById, while the
            // default empty string yields a one-element array holding an empty string, not an
            // empty array.
            return Ok(_data.GetWorkerById(workerId, with.Split(",")));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpPatch("{workerId}")]
    public IActionResult Update(int workerId, [FromBody] UpdateWorkerModel model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Worker.Update");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.UpdateWorker(workerId, model, GetUserName());
            // The success branch comes first here, unlike create and delete, yet the mapping is
            // identical: 200 when Success is true, otherwise 400 carrying the ActionResponse.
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
    public IActionResult CreateWorker([FromBody] CreateWorkerModel model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Worker.Create");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.AddWorker(model, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// With no route template, workerId comes from the query string, so DELETE /Worker?workerId=3
    /// targets worker 3.
    /// </summary>
    [Authorize]
    [HttpDelete()]
    public IActionResult DeleteWorkerById(int workerId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Worker.Delete");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.DeleteWorker(workerId, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
