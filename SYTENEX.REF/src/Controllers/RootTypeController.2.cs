/*
 * Manages root types under the "RootType" route: list, lookup with an optional comma-separated
 * with list, partial update, create and delete. Each action first checks its "RootType."
 * permission and returns 401 with the check's message when denied. Reads hand the RootTypeDAL
 * result to 200. Writes pass the caller's name from GetUserName and map ActionResponse.Success to
 * 200 or 400 with the same body. Exceptions are caught per action and given to Problem.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class RootTypeController : ControllerWithLogs
{
    private readonly RootTypeDAL _data;

    public RootTypeController(
        ILogger<RootTypeController> logger,
        RootTypeDAL dataAccess,
        IExecutionService executionService)
    {
        // ControllerWithLogs fields are set directly here rather than through a base constructor.
        this.executionService = executionService;
        log = logger;
        _data = dataAccess;
    }

    [Authorize]
    [HttpGet]
    public IActionResult Index()
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootType.Index");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            return Ok(_data.getRootTypes());
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpGet("{rootTypeId}")]
    public IActionResult Show(int rootTypeId, [FromQuery] string? with = "")
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootType.GetById");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // Splitting on commas turns "a,b" into two names. The default "" becomes one empty
            // name, and a null with throws inside the try and reaches Problem.
            return Ok(_data.GetRootTypeById(rootTypeId, with!.Split(",")));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpPatch("{rootTypeId}")]
    public IActionResult Update(int rootTypeId, [FromBody] UpdateRootTypeModel model)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootType.Update");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // A rejected update returns normally with Success false and goes out as 400, not as an
            // exception.
            ActionResponse actionResult = _data.UpdateRootType(rootTypeId, model, GetUserName());

            if (actionResult.Success)
            {
                return Ok(actionResult);
            }
            else
            {
                return BadRequest(actionResult);
            }
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }


    [Authorize]
    [HttpPost]
    public IActionResult CreateRootType([FromBody] CreateRootTypeModel model)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootType.Create");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // The ActionResponse goes back in the body whether creation succeeded or failed, so
            // the client sees the DAL's result either way.
            ActionResponse actionResult = _data.AddRootType(model, GetUserName());

            if (!actionResult.Success)
            {
                return BadRequest(actionResult);
            }

            return Ok(actionResult);
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpDelete]
    public IActionResult DeleteRootTypeById(int rootTypeId)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootType.Delete");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            ActionResponse actionResult = _data.DeleteRootType(rootTypeId, GetUserName());

            if (!actionResult.Success)
            {
                return BadRequest(actionResult);
            }

            return Ok(actionResult);
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
}
