/*
 * Serves roots under the "Root" route: listing, single lookup, events over an optional time
 * window, parts by component type, and update, create and delete. Each action checks a permission
 * prefixed "Root." through HasPermission and returns 401 with its message on denial, so RootDAL is
 * reached only after the check passes. Reads wrap the DAL result in 200. Writes pass GetUserName
 * to the DAL and return 200 or 400 depending on ActionResponse.Success. Exceptions anywhere in an
 * action are passed to Problem.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class RootController : ControllerWithLogs
{
    /// <summary>
    /// Single data-access object for every root read and write in this controller.
    /// </summary>
    private readonly RootDAL _rootDal;

    public RootController(
        ILogger<RootController> logger,
        RootDAL dataAccess,
        IExecutionService executionService)
    {
        // Inherited ControllerWithLogs fields are assigned directly rather than through a base
        // constructor.
        this.executionService = executionService;
        this.log = logger;
        this._rootDal = dataAccess;
    }

    [Authorize]
    [HttpGet]
    public IActionResult GetRoots()
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.Index");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            return Ok(_rootDal.getRoots());
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpGet("{rootId}")]
    public IActionResult GetRootById(int rootId)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.GetById");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // Unlike the state and type controllers, this lookup takes no with expansion list, so
            // GetARoot receives only the id.
            return Ok(_rootDal.GetARoot(rootId));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpGet("events")]
    public IActionResult GetRootEvents(DateTime? from, DateTime? to, int rootId)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.GetEventsById");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            return Ok(_rootDal.GetRootEvents(from, to, rootId));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
    
    [Authorize]
    [HttpGet("parts")]
    public IActionResult GetParts(int componentTypeId)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.GetParts");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            return Ok(_rootDal.GetParts(componentTypeId));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpPatch("{rootId}")]
    public IActionResult UpdateRoot(int rootId, [FromBody] UpdateRootModel model)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.Update");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // A DAL-reported failure arrives as Success false and becomes 400 carrying the same
            // ActionResponse.
            ActionResponse actionResult = _rootDal.UpdateRoot(rootId, model, GetUserName());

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
    public IActionResult CreateRoot([FromBody] CreateRootModel model)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.Create");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            ActionResponse actionResult = _rootDal.AddRoot(model, GetUserName());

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
    public IActionResult DeleteRoot(int rootId)
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Root.Delete");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            ActionResponse actionResult = _rootDal.DeleteRoot(rootId, GetUserName());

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
